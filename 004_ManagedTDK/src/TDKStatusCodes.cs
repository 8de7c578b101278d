using Toolkit.core;

namespace ManagedTDK
{
    /// <summary>
    /// The statuses of category TDK, one for each toolkit code, built once and shared.
    /// </summary>
    public static class TDKStatusCodes
    {
        public static readonly Interfaces.IStatus NoErrors = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NoErrors);
        public static readonly Interfaces.IStatus NotRun = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NotRun);
        public static readonly Interfaces.IStatus HasPartition = Status.FromCode(StatusCategory.TDK, (int)TDKCode.HasPartition);
        public static readonly Interfaces.IStatus NoPartition = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NoPartition);
        public static readonly Interfaces.IStatus InvalidDriveIndex = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidDriveIndex);
        public static readonly Interfaces.IStatus InvalidDriveSerial = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidDriveSerial);
        public static readonly Interfaces.IStatus InvalidDriveLetter = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidDriveLetter);
        public static readonly Interfaces.IStatus InvalidDriveId = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidDriveId);
        public static readonly Interfaces.IStatus InvalidDrivePath = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidDrivePath);
        public static readonly Interfaces.IStatus ErrorPartitionCheck = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorPartitionCheck);
        public static readonly Interfaces.IStatus ErrorTaskFile = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorTaskFile);
        public static readonly Interfaces.IStatus ErrorScsi = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorScsi);
        public static readonly Interfaces.IStatus IoPending = Status.FromCode(StatusCategory.TDK, (int)TDKCode.IoPending);
        public static readonly Interfaces.IStatus CommandHistoryEmpty = Status.FromCode(StatusCategory.TDK, (int)TDKCode.CommandHistoryEmpty);
        public static readonly Interfaces.IStatus ErrorOutOfBounds = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorOutOfBounds);
        public static readonly Interfaces.IStatus AtaScsiNoDescriptor = Status.FromCode(StatusCategory.TDK, (int)TDKCode.AtaScsiNoDescriptor);
        public static readonly Interfaces.IStatus AtaScsiNotEnoughSense = Status.FromCode(StatusCategory.TDK, (int)TDKCode.AtaScsiNotEnoughSense);
        public static readonly Interfaces.IStatus AtaScsiNoSense = Status.FromCode(StatusCategory.TDK, (int)TDKCode.AtaScsiNoSense);
        public static readonly Interfaces.IStatus AtaScsiNoProtocolResult = Status.FromCode(StatusCategory.TDK, (int)TDKCode.AtaScsiNoProtocolResult);
        public static readonly Interfaces.IStatus ErrorNotASmartCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotASmartCommand);
        public static readonly Interfaces.IStatus ErrorNotAScsiCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAScsiCommand);
        public static readonly Interfaces.IStatus ErrorNotAnAtaCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnAtaCommand);
        public static readonly Interfaces.IStatus ErrorNotABlockCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotABlockCommand);
        public static readonly Interfaces.IStatus ErrorInvalidSasAddress = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorInvalidSasAddress);
        public static readonly Interfaces.IStatus ErrorNotAnNvmeCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnNvmeCommand);
        public static readonly Interfaces.IStatus ErrorNvmeCompletionEntry = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNvmeCompletionEntry);
        public static readonly Interfaces.IStatus BlockCommandQueued = Status.FromCode(StatusCategory.TDK, (int)TDKCode.BlockCommandQueued);
        public static readonly Interfaces.IStatus UnableToConvertAtaToScsiCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.UnableToConvertAtaToScsiCommand);
        public static readonly Interfaces.IStatus FailedToLoadDllFunction = Status.FromCode(StatusCategory.TDK, (int)TDKCode.FailedToLoadDllFunction);
        public static readonly Interfaces.IStatus CdbTooLarge = Status.FromCode(StatusCategory.TDK, (int)TDKCode.CdbTooLarge);
        public static readonly Interfaces.IStatus ErrorNotAnMmioCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnMmioCommand);
        public static readonly Interfaces.IStatus ErrorNotATcpCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotATcpCommand);
        public static readonly Interfaces.IStatus ErrorNotATgiCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotATgiCommand);
        public static readonly Interfaces.IStatus ErrorNotAnFmiCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnFmiCommand);
        public static readonly Interfaces.IStatus NvmeFmiNotEnoughCompletionData = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NvmeFmiNotEnoughCompletionData);
        public static readonly Interfaces.IStatus UnsupportedCommandSet = Status.FromCode(StatusCategory.TDK, (int)TDKCode.UnsupportedCommandSet);
        public static readonly Interfaces.IStatus InvalidArgs = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidArgs);
        public static readonly Interfaces.IStatus InsufficientBufferSize = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InsufficientBufferSize);
        public static readonly Interfaces.IStatus InvalidCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidCommand);
        public static readonly Interfaces.IStatus SystemRescanFailed = Status.FromCode(StatusCategory.TDK, (int)TDKCode.SystemRescanFailed);
        public static readonly Interfaces.IStatus ValueTypeConflict = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ValueTypeConflict);
        public static readonly Interfaces.IStatus IdeMode = Status.FromCode(StatusCategory.TDK, (int)TDKCode.IdeMode);
        public static readonly Interfaces.IStatus AERCommandQueued = Status.FromCode(StatusCategory.TDK, (int)TDKCode.AERCommandQueued);
        public static readonly Interfaces.IStatus ErrorNotAGenericIoctlCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAGenericIoctlCommand);
        public static readonly Interfaces.IStatus MsftNvmeIdentifyCnsNotSupported = Status.FromCode(StatusCategory.TDK, (int)TDKCode.MsftNvmeIdentifyCnsNotSupported);
        public static readonly Interfaces.IStatus MsftNvmeIoctlStorageQueryPropertyCommandNotSupported = Status.FromCode(StatusCategory.TDK, (int)TDKCode.MsftNvmeIoctlStorageQueryPropertyCommandNotSupported);
        public static readonly Interfaces.IStatus MsftNvmeUnsupportedCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.MsftNvmeUnsupportedCommand);
        public static readonly Interfaces.IStatus SpecReturnUnsupportedCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.SpecReturnUnsupportedCommand);
        public static readonly Interfaces.IStatus ErrorNoProtocolResult = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNoProtocolResult);
        public static readonly Interfaces.IStatus ErrorInvalidReturnDataLength = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorInvalidReturnDataLength);
        public static readonly Interfaces.IStatus AdminCommandSentDownInvalidCommandPath = Status.FromCode(StatusCategory.TDK, (int)TDKCode.AdminCommandSentDownInvalidCommandPath);
        public static readonly Interfaces.IStatus NoConnectionToClose = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NoConnectionToClose);
        public static readonly Interfaces.IStatus ErrorFmiCompletionEntry = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorFmiCompletionEntry);
        public static readonly Interfaces.IStatus ErrorNotAnOcSsdCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnOcSsdCommand);
        public static readonly Interfaces.IStatus InvalidDevicePathSig = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidDevicePathSig);
        public static readonly Interfaces.IStatus ConnectionNotFoundForCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ConnectionNotFoundForCommand);
        public static readonly Interfaces.IStatus ErrorFailedToConfigureConnection = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorFailedToConfigureConnection);
        public static readonly Interfaces.IStatus ErrorFailedToCloseConnection = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorFailedToCloseConnection);
        public static readonly Interfaces.IStatus ErrorNotAnI2cCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnI2cCommand);
        public static readonly Interfaces.IStatus UnsupportedI2cCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.UnsupportedI2cCommand);
        public static readonly Interfaces.IStatus UnableToSetDeviceParameter = Status.FromCode(StatusCategory.TDK, (int)TDKCode.UnableToSetDeviceParameter);
        public static readonly Interfaces.IStatus ErrorNotAnMctpCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnMctpCommand);
        public static readonly Interfaces.IStatus NoConnectionToOpen = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NoConnectionToOpen);
        public static readonly Interfaces.IStatus NotEnoughInputData = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NotEnoughInputData);
        public static readonly Interfaces.IStatus NotEnoughOutputData = Status.FromCode(StatusCategory.TDK, (int)TDKCode.NotEnoughOutputData);
        public static readonly Interfaces.IStatus InvalidPecCalculation = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidPecCalculation);
        public static readonly Interfaces.IStatus ErrorNotAnNvmeAdminCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnNvmeAdminCommand);
        public static readonly Interfaces.IStatus ErrorTimeout = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorTimeout);
        public static readonly Interfaces.IStatus ErrorDeviceWasUnavailable = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorDeviceWasUnavailable);
        public static readonly Interfaces.IStatus ErrorNotAVDMCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAVDMCommand);
        public static readonly Interfaces.IStatus ErrorDynamicCastFailure = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorDynamicCastFailure);
        public static readonly Interfaces.IStatus ErrorNotAnDSMCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnDSMCommand);
        public static readonly Interfaces.IStatus UnsupportedDSMCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.UnsupportedDSMCommand);
        public static readonly Interfaces.IStatus InvalidTransferSize = Status.FromCode(StatusCategory.TDK, (int)TDKCode.InvalidTransferSize);
        public static readonly Interfaces.IStatus ErrorDSMCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorDSMCommand);
        public static readonly Interfaces.IStatus ErrorFirmwareDetectedOverrun = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorFirmwareDetectedOverrun);
        public static readonly Interfaces.IStatus ErrorUnsupportedVersion = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorUnsupportedVersion);
        public static readonly Interfaces.IStatus ErrorNotEnoughDataForTCPacketHeader = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotEnoughDataForTCPacketHeader);
        public static readonly Interfaces.IStatus ErrorNotEnoughDataForVDMPacketHeader = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotEnoughDataForVDMPacketHeader);
        public static readonly Interfaces.IStatus ErrorNotEnoughDataForPayloadAfterHeader = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotEnoughDataForPayloadAfterHeader);
        public static readonly Interfaces.IStatus ErrorDeviceFinderExtensionNotAvailable = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorDeviceFinderExtensionNotAvailable);
        public static readonly Interfaces.IStatus ErrorCommandPathNotAvailable = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorCommandPathNotAvailable);
        public static readonly Interfaces.IStatus ErrorNotAnNVMeDriverCommand = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNotAnNVMeDriverCommand);
        public static readonly Interfaces.IStatus ErrorVDMLengthValueAndMTUMissmatch = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorVDMLengthValueAndMTUMissmatch);
        public static readonly Interfaces.IStatus ErrorIncorrectVDMPadLen = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorIncorrectVDMPadLen);
        public static readonly Interfaces.IStatus ErrorNonDwordAlignedPacket = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNonDwordAlignedPacket);
        public static readonly Interfaces.IStatus UserInsertedError = Status.FromCode(StatusCategory.TDK, (int)TDKCode.UserInsertedError);
        public static readonly Interfaces.IStatus QueuePairUnavailable = Status.FromCode(StatusCategory.TDK, (int)TDKCode.QueuePairUnavailable);
        public static readonly Interfaces.IStatus ErrorNoCompletionAvailable = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorNoCompletionAvailable);
        public static readonly Interfaces.IStatus MemoryAllocationFailed = Status.FromCode(StatusCategory.TDK, (int)TDKCode.MemoryAllocationFailed);
        public static readonly Interfaces.IStatus ErrorPerformingSPDKProbe = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorPerformingSPDKProbe);
        public static readonly Interfaces.IStatus ErrorPerformingSPDKControllerReset = Status.FromCode(StatusCategory.TDK, (int)TDKCode.ErrorPerformingSPDKControllerReset);
        public static readonly Interfaces.IStatus MsftNvmeIoctlStorageSetPropertyCommandNotSupported = Status.FromCode(StatusCategory.TDK, (int)TDKCode.MsftNvmeIoctlStorageSetPropertyCommandNotSupported);
    }
}
