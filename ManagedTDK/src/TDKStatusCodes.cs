/*
 * Builds one shared status object for each toolkit code of the TDK category, wrapping a natively
 * initialised status in a new Status through Status.FromCode. The static fields are initialised in
 * declaration order before the class is first used. Callers such as Smart and StandbyImmediate
 * compare their results against these fields with TDKInterop.same, which matches category and code
 * and not references.
 */
using Interfaces;
using Toolkit.core;

namespace ManagedTDK
{
    /// <summary>
    /// The statuses of category TDK, one for each toolkit code, built once and shared.
    /// </summary>
    public static class TDKStatusCodes
    {
        /// <summary>
        /// Casts the enum to int for FromCode; every field below goes through this method, so
        /// adding a code takes one more line that names its TDKCode member.
        /// </summary>
        static IStatus T(TDKCode code) => Status.FromCode(StatusCategory.TDK, (int)code);

        /// <summary>
        /// The success status: Smart and StandbyImmediate set Pass only when their result matches
        /// it in category and code.
        /// </summary>
        public static readonly IStatus NoErrors = T(TDKCode.NoErrors);
        /// <summary>
        /// Each field holds its own wrapper object, and TDKInterop.run returns a new Status each
        /// time, so == on the interface compares references and would be false even for equal
        /// codes; compare with TDKInterop.same instead.
        /// </summary>
        public static readonly IStatus NotRun = T(TDKCode.NotRun);
        public static readonly IStatus HasPartition = T(TDKCode.HasPartition);
        public static readonly IStatus NoPartition = T(TDKCode.NoPartition);
        public static readonly IStatus InvalidDriveIndex = T(TDKCode.InvalidDriveIndex);
        public static readonly IStatus InvalidDriveSerial = T(TDKCode.InvalidDriveSerial);
        public static readonly IStatus InvalidDriveLetter = T(TDKCode.InvalidDriveLetter);
        public static readonly IStatus InvalidDriveId = T(TDKCode.InvalidDriveId);
        public static readonly IStatus InvalidDrivePath = T(TDKCode.InvalidDrivePath);
        public static readonly IStatus ErrorPartitionCheck = T(TDKCode.ErrorPartitionCheck);
        public static readonly IStatus ErrorTaskFile = T(TDKCode.ErrorTaskFile);
        public static readonly IStatus ErrorScsi = T(TDKCode.ErrorScsi);
        public static readonly IStatus IoPending = T(TDKCode.IoPending);
        public static readonly IStatus CommandHistoryEmpty = T(TDKCode.CommandHistoryEmpty);
        public static readonly IStatus ErrorOutOfBounds = T(TDKCode.ErrorOutOfBounds);
        public static readonly IStatus AtaScsiNoDescriptor = T(TDKCode.AtaScsiNoDescriptor);
        public static readonly IStatus AtaScsiNotEnoughSense = T(TDKCode.AtaScsiNotEnoughSense);
        public static readonly IStatus AtaScsiNoSense = T(TDKCode.AtaScsiNoSense);
        public static readonly IStatus AtaScsiNoProtocolResult = T(TDKCode.AtaScsiNoProtocolResult);
        public static readonly IStatus ErrorNotASmartCommand = T(TDKCode.ErrorNotASmartCommand);
        public static readonly IStatus ErrorNotAScsiCommand = T(TDKCode.ErrorNotAScsiCommand);
        public static readonly IStatus ErrorNotAnAtaCommand = T(TDKCode.ErrorNotAnAtaCommand);
        public static readonly IStatus ErrorNotABlockCommand = T(TDKCode.ErrorNotABlockCommand);
        public static readonly IStatus ErrorInvalidSasAddress = T(TDKCode.ErrorInvalidSasAddress);
        public static readonly IStatus ErrorNotAnNvmeCommand = T(TDKCode.ErrorNotAnNvmeCommand);
        public static readonly IStatus ErrorNvmeCompletionEntry = T(TDKCode.ErrorNvmeCompletionEntry);
        public static readonly IStatus BlockCommandQueued = T(TDKCode.BlockCommandQueued);
        public static readonly IStatus UnableToConvertAtaToScsiCommand = T(TDKCode.UnableToConvertAtaToScsiCommand);
        public static readonly IStatus FailedToLoadDllFunction = T(TDKCode.FailedToLoadDllFunction);
        public static readonly IStatus CdbTooLarge = T(TDKCode.CdbTooLarge);
        public static readonly IStatus ErrorNotAnMmioCommand = T(TDKCode.ErrorNotAnMmioCommand);
        public static readonly IStatus ErrorNotATcpCommand = T(TDKCode.ErrorNotATcpCommand);
        public static readonly IStatus ErrorNotATgiCommand = T(TDKCode.ErrorNotATgiCommand);
        public static readonly IStatus ErrorNotAnFmiCommand = T(TDKCode.ErrorNotAnFmiCommand);
        public static readonly IStatus NvmeFmiNotEnoughCompletionData = T(TDKCode.NvmeFmiNotEnoughCompletionData);
        public static readonly IStatus UnsupportedCommandSet = T(TDKCode.UnsupportedCommandSet);
        public static readonly IStatus InvalidArgs = T(TDKCode.InvalidArgs);
        public static readonly IStatus InsufficientBufferSize = T(TDKCode.InsufficientBufferSize);
        public static readonly IStatus InvalidCommand = T(TDKCode.InvalidCommand);
        public static readonly IStatus SystemRescanFailed = T(TDKCode.SystemRescanFailed);
        public static readonly IStatus ValueTypeConflict = T(TDKCode.ValueTypeConflict);
        public static readonly IStatus IdeMode = T(TDKCode.IdeMode);
        public static readonly IStatus AERCommandQueued = T(TDKCode.AERCommandQueued);
        public static readonly IStatus ErrorNotAGenericIoctlCommand = T(TDKCode.ErrorNotAGenericIoctlCommand);
        public static readonly IStatus MsftNvmeIdentifyCnsNotSupported = T(TDKCode.MsftNvmeIdentifyCnsNotSupported);
        public static readonly IStatus MsftNvmeIoctlStorageQueryPropertyCommandNotSupported = T(TDKCode.MsftNvmeIoctlStorageQueryPropertyCommandNotSupported);
        public static readonly IStatus MsftNvmeUnsupportedCommand = T(TDKCode.MsftNvmeUnsupportedCommand);
        public static readonly IStatus SpecReturnUnsupportedCommand = T(TDKCode.SpecReturnUnsupportedCommand);
        public static readonly IStatus ErrorNoProtocolResult = T(TDKCode.ErrorNoProtocolResult);
        public static readonly IStatus ErrorInvalidReturnDataLength = T(TDKCode.ErrorInvalidReturnDataLength);
        public static readonly IStatus AdminCommandSentDownInvalidCommandPath = T(TDKCode.AdminCommandSentDownInvalidCommandPath);
        public static readonly IStatus NoConnectionToClose = T(TDKCode.NoConnectionToClose);
        public static readonly IStatus ErrorFmiCompletionEntry = T(TDKCode.ErrorFmiCompletionEntry);
        public static readonly IStatus ErrorNotAnOcSsdCommand = T(TDKCode.ErrorNotAnOcSsdCommand);
        public static readonly IStatus InvalidDevicePathSig = T(TDKCode.InvalidDevicePathSig);
        public static readonly IStatus ConnectionNotFoundForCommand = T(TDKCode.ConnectionNotFoundForCommand);
        public static readonly IStatus ErrorFailedToConfigureConnection = T(TDKCode.ErrorFailedToConfigureConnection);
        public static readonly IStatus ErrorFailedToCloseConnection = T(TDKCode.ErrorFailedToCloseConnection);
        public static readonly IStatus ErrorNotAnI2cCommand = T(TDKCode.ErrorNotAnI2cCommand);
        public static readonly IStatus UnsupportedI2cCommand = T(TDKCode.UnsupportedI2cCommand);
        public static readonly IStatus UnableToSetDeviceParameter = T(TDKCode.UnableToSetDeviceParameter);
        public static readonly IStatus ErrorNotAnMctpCommand = T(TDKCode.ErrorNotAnMctpCommand);
        public static readonly IStatus NoConnectionToOpen = T(TDKCode.NoConnectionToOpen);
        public static readonly IStatus NotEnoughInputData = T(TDKCode.NotEnoughInputData);
        public static readonly IStatus NotEnoughOutputData = T(TDKCode.NotEnoughOutputData);
        public static readonly IStatus InvalidPecCalculation = T(TDKCode.InvalidPecCalculation);
        public static readonly IStatus ErrorNotAnNvmeAdminCommand = T(TDKCode.ErrorNotAnNvmeAdminCommand);
        public static readonly IStatus ErrorTimeout = T(TDKCode.ErrorTimeout);
        public static readonly IStatus ErrorDeviceWasUnavailable = T(TDKCode.ErrorDeviceWasUnavailable);
        public static readonly IStatus ErrorNotAVDMCommand = T(TDKCode.ErrorNotAVDMCommand);
        public static readonly IStatus ErrorDynamicCastFailure = T(TDKCode.ErrorDynamicCastFailure);
        public static readonly IStatus ErrorNotAnDSMCommand = T(TDKCode.ErrorNotAnDSMCommand);
        public static readonly IStatus UnsupportedDSMCommand = T(TDKCode.UnsupportedDSMCommand);
        public static readonly IStatus InvalidTransferSize = T(TDKCode.InvalidTransferSize);
        public static readonly IStatus ErrorDSMCommand = T(TDKCode.ErrorDSMCommand);
        public static readonly IStatus ErrorFirmwareDetectedOverrun = T(TDKCode.ErrorFirmwareDetectedOverrun);
        public static readonly IStatus ErrorUnsupportedVersion = T(TDKCode.ErrorUnsupportedVersion);
        public static readonly IStatus ErrorNotEnoughDataForTCPacketHeader = T(TDKCode.ErrorNotEnoughDataForTCPacketHeader);
        public static readonly IStatus ErrorNotEnoughDataForVDMPacketHeader = T(TDKCode.ErrorNotEnoughDataForVDMPacketHeader);
        public static readonly IStatus ErrorNotEnoughDataForPayloadAfterHeader = T(TDKCode.ErrorNotEnoughDataForPayloadAfterHeader);
        public static readonly IStatus ErrorDeviceFinderExtensionNotAvailable = T(TDKCode.ErrorDeviceFinderExtensionNotAvailable);
        public static readonly IStatus ErrorCommandPathNotAvailable = T(TDKCode.ErrorCommandPathNotAvailable);
        public static readonly IStatus ErrorNotAnNVMeDriverCommand = T(TDKCode.ErrorNotAnNVMeDriverCommand);
        public static readonly IStatus ErrorVDMLengthValueAndMTUMissmatch = T(TDKCode.ErrorVDMLengthValueAndMTUMissmatch);
        public static readonly IStatus ErrorIncorrectVDMPadLen = T(TDKCode.ErrorIncorrectVDMPadLen);
        public static readonly IStatus ErrorNonDwordAlignedPacket = T(TDKCode.ErrorNonDwordAlignedPacket);
        public static readonly IStatus UserInsertedError = T(TDKCode.UserInsertedError);
        public static readonly IStatus QueuePairUnavailable = T(TDKCode.QueuePairUnavailable);
        public static readonly IStatus ErrorNoCompletionAvailable = T(TDKCode.ErrorNoCompletionAvailable);
        public static readonly IStatus MemoryAllocationFailed = T(TDKCode.MemoryAllocationFailed);
        public static readonly IStatus ErrorPerformingSPDKProbe = T(TDKCode.ErrorPerformingSPDKProbe);
        public static readonly IStatus ErrorPerformingSPDKControllerReset = T(TDKCode.ErrorPerformingSPDKControllerReset);
        public static readonly IStatus MsftNvmeIoctlStorageSetPropertyCommandNotSupported = T(TDKCode.MsftNvmeIoctlStorageSetPropertyCommandNotSupported);
    }
}
