/*
 * Mirrors toolkit status codes as shared IStatus fields of the same names, so UI code can compare
 * a feature's Status with a named constant without using toolkit types directly. Every field is
 * created once, when the class is first accessed, by wrapping the toolkit value in a new Status.
 * Feature.Status builds a fresh Status on each read, so matching one of these fields must go
 * through Equals, as DiagnosticScan does, not reference comparison.
 */
using ManagedTDK;

namespace QuaveLin.UI.Features
{
    /// <summary>
    /// Static with readonly fields, so the references cannot be reassigned; readonly fixes only the
    /// reference, and each object's own state depends on the Status type.
    /// </summary>
    public static class TDKStatusCodes
    {
        /// <summary>
        /// Each field name matches its toolkit constant one for one, so a new toolkit code needs a
        /// line here with the same name before the UI can refer to it by name.
        /// </summary>
        public static readonly IStatus NoErrors = new Status(ManagedTDK.TDKStatusCodes.NoErrors);
        public static readonly IStatus NotRun = new Status(ManagedTDK.TDKStatusCodes.NotRun);
        /// <summary>
        /// These two are status codes and are separate from DataIntegrityScan.HasPartition, which
        /// reads the device's partition letter instead.
        /// </summary>
        public static readonly IStatus HasPartition = new Status(ManagedTDK.TDKStatusCodes.HasPartition);
        public static readonly IStatus NoPartition = new Status(ManagedTDK.TDKStatusCodes.NoPartition);
        public static readonly IStatus InvalidDriveIndex = new Status(ManagedTDK.TDKStatusCodes.InvalidDriveIndex);
        public static readonly IStatus InvalidDriveSerial = new Status(ManagedTDK.TDKStatusCodes.InvalidDriveSerial);
        public static readonly IStatus InvalidDriveLetter = new Status(ManagedTDK.TDKStatusCodes.InvalidDriveLetter);
        public static readonly IStatus InvalidDriveId = new Status(ManagedTDK.TDKStatusCodes.InvalidDriveId);
        public static readonly IStatus InvalidDrivePath = new Status(ManagedTDK.TDKStatusCodes.InvalidDrivePath);
        public static readonly IStatus ErrorPartitionCheck = new Status(ManagedTDK.TDKStatusCodes.ErrorPartitionCheck);
        public static readonly IStatus ErrorTaskFile = new Status(ManagedTDK.TDKStatusCodes.ErrorTaskFile);
        public static readonly IStatus ErrorScsi = new Status(ManagedTDK.TDKStatusCodes.ErrorScsi);
        /// <summary>
        /// IoPending, like BlockCommandQueued and AERCommandQueued below, is wrapped the same way
        /// as the error codes; nothing in this class marks which codes count as failures.
        /// </summary>
        public static readonly IStatus IoPending = new Status(ManagedTDK.TDKStatusCodes.IoPending);
        public static readonly IStatus CommandHistoryEmpty = new Status(ManagedTDK.TDKStatusCodes.CommandHistoryEmpty);
        public static readonly IStatus ErrorOutOfBounds = new Status(ManagedTDK.TDKStatusCodes.ErrorOutOfBounds);
        public static readonly IStatus AtaScsiNoDescriptor = new Status(ManagedTDK.TDKStatusCodes.AtaScsiNoDescriptor);
        public static readonly IStatus AtaScsiNotEnoughSense = new Status(ManagedTDK.TDKStatusCodes.AtaScsiNotEnoughSense);
        public static readonly IStatus AtaScsiNoSense = new Status(ManagedTDK.TDKStatusCodes.AtaScsiNoSense);
        public static readonly IStatus AtaScsiNoProtocolResult = new Status(ManagedTDK.TDKStatusCodes.AtaScsiNoProtocolResult);
        public static readonly IStatus ErrorNotASmartCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotASmartCommand);
        public static readonly IStatus ErrorNotAScsiCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAScsiCommand);
        public static readonly IStatus ErrorNotAnAtaCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnAtaCommand);
        public static readonly IStatus ErrorNotABlockCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotABlockCommand);
        public static readonly IStatus ErrorInvalidSasAddress = new Status(ManagedTDK.TDKStatusCodes.ErrorInvalidSasAddress);
        public static readonly IStatus ErrorNotAnNvmeCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnNvmeCommand);
        public static readonly IStatus ErrorNvmeCompletionEntry = new Status(ManagedTDK.TDKStatusCodes.ErrorNvmeCompletionEntry);
        public static readonly IStatus BlockCommandQueued = new Status(ManagedTDK.TDKStatusCodes.BlockCommandQueued);
        public static readonly IStatus UnableToConvertAtaToScsiCommand = new Status(ManagedTDK.TDKStatusCodes.UnableToConvertAtaToScsiCommand);
        public static readonly IStatus FailedToLoadDllFunction = new Status(ManagedTDK.TDKStatusCodes.FailedToLoadDllFunction);
        public static readonly IStatus CdbTooLarge = new Status(ManagedTDK.TDKStatusCodes.CdbTooLarge);
        public static readonly IStatus ErrorNotAnMmioCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnMmioCommand);
        public static readonly IStatus ErrorNotATcpCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotATcpCommand);
        public static readonly IStatus ErrorNotATgiCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotATgiCommand);
        public static readonly IStatus ErrorNotAnFmiCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnFmiCommand);
        public static readonly IStatus NvmeFmiNotEnoughCompletionData = new Status(ManagedTDK.TDKStatusCodes.NvmeFmiNotEnoughCompletionData);
        public static readonly IStatus UnsupportedCommandSet = new Status(ManagedTDK.TDKStatusCodes.UnsupportedCommandSet);
        public static readonly IStatus InvalidArgs = new Status(ManagedTDK.TDKStatusCodes.InvalidArgs);
        public static readonly IStatus InsufficientBufferSize = new Status(ManagedTDK.TDKStatusCodes.InsufficientBufferSize);
        public static readonly IStatus InvalidCommand = new Status(ManagedTDK.TDKStatusCodes.InvalidCommand);
        public static readonly IStatus SystemRescanFailed = new Status(ManagedTDK.TDKStatusCodes.SystemRescanFailed);
        public static readonly IStatus ValueTypeConflict = new Status(ManagedTDK.TDKStatusCodes.ValueTypeConflict);
        public static readonly IStatus IdeMode = new Status(ManagedTDK.TDKStatusCodes.IdeMode);
        public static readonly IStatus AERCommandQueued = new Status(ManagedTDK.TDKStatusCodes.AERCommandQueued);
        public static readonly IStatus ErrorNotAGenericIoctlCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAGenericIoctlCommand);
        /// <summary>
        /// Names beginning with Msft are copied unchanged from the toolkit constants, as with every
        /// field here.
        /// </summary>
        public static readonly IStatus MsftNvmeIdentifyCnsNotSupported = new Status(ManagedTDK.TDKStatusCodes.MsftNvmeIdentifyCnsNotSupported);
        public static readonly IStatus MsftNvmeIoctlStorageQueryPropertyCommandNotSupported = new Status(ManagedTDK.TDKStatusCodes.MsftNvmeIoctlStorageQueryPropertyCommandNotSupported);
        public static readonly IStatus MsftNvmeUnsupportedCommand = new Status(ManagedTDK.TDKStatusCodes.MsftNvmeUnsupportedCommand);
        public static readonly IStatus SpecReturnUnsupportedCommand = new Status(ManagedTDK.TDKStatusCodes.SpecReturnUnsupportedCommand);
        public static readonly IStatus ErrorNoProtocolResult = new Status(ManagedTDK.TDKStatusCodes.ErrorNoProtocolResult);
        public static readonly IStatus ErrorInvalidReturnDataLength = new Status(ManagedTDK.TDKStatusCodes.ErrorInvalidReturnDataLength);
        public static readonly IStatus AdminCommandSentDownInvalidCommandPath = new Status(ManagedTDK.TDKStatusCodes.AdminCommandSentDownInvalidCommandPath);
        public static readonly IStatus NoConnectionToClose = new Status(ManagedTDK.TDKStatusCodes.NoConnectionToClose);
        public static readonly IStatus ErrorFmiCompletionEntry = new Status(ManagedTDK.TDKStatusCodes.ErrorFmiCompletionEntry);
        public static readonly IStatus ErrorNotAnOcSsdCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnOcSsdCommand);
        public static readonly IStatus InvalidDevicePathSig = new Status(ManagedTDK.TDKStatusCodes.InvalidDevicePathSig);
        public static readonly IStatus ConnectionNotFoundForCommand = new Status(ManagedTDK.TDKStatusCodes.ConnectionNotFoundForCommand);
        public static readonly IStatus ErrorFailedToConfigureConnection = new Status(ManagedTDK.TDKStatusCodes.ErrorFailedToConfigureConnection);
        public static readonly IStatus ErrorFailedToCloseConnection = new Status(ManagedTDK.TDKStatusCodes.ErrorFailedToCloseConnection);
        public static readonly IStatus ErrorNotAnI2cCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnI2cCommand);
        public static readonly IStatus UnsupportedI2cCommand = new Status(ManagedTDK.TDKStatusCodes.UnsupportedI2cCommand);
        public static readonly IStatus UnableToSetDeviceParameter = new Status(ManagedTDK.TDKStatusCodes.UnableToSetDeviceParameter);
        public static readonly IStatus ErrorNotAnMctpCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnMctpCommand);
        public static readonly IStatus NoConnectionToOpen = new Status(ManagedTDK.TDKStatusCodes.NoConnectionToOpen);
        public static readonly IStatus NotEnoughInputData = new Status(ManagedTDK.TDKStatusCodes.NotEnoughInputData);
        public static readonly IStatus NotEnoughOutputData = new Status(ManagedTDK.TDKStatusCodes.NotEnoughOutputData);
        public static readonly IStatus InvalidPecCalculation = new Status(ManagedTDK.TDKStatusCodes.InvalidPecCalculation);
        public static readonly IStatus ErrorNotAnNvmeAdminCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnNvmeAdminCommand);
        public static readonly IStatus ErrorTimeout = new Status(ManagedTDK.TDKStatusCodes.ErrorTimeout);
        public static readonly IStatus ErrorDeviceWasUnavailable = new Status(ManagedTDK.TDKStatusCodes.ErrorDeviceWasUnavailable);
        public static readonly IStatus ErrorNotAVDMCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAVDMCommand);
        public static readonly IStatus ErrorDynamicCastFailure = new Status(ManagedTDK.TDKStatusCodes.ErrorDynamicCastFailure);
        public static readonly IStatus ErrorNotAnDSMCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnDSMCommand);
        public static readonly IStatus UnsupportedDSMCommand = new Status(ManagedTDK.TDKStatusCodes.UnsupportedDSMCommand);
        public static readonly IStatus InvalidTransferSize = new Status(ManagedTDK.TDKStatusCodes.InvalidTransferSize);
        public static readonly IStatus ErrorDSMCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorDSMCommand);
        public static readonly IStatus ErrorFirmwareDetectedOverrun = new Status(ManagedTDK.TDKStatusCodes.ErrorFirmwareDetectedOverrun);
        public static readonly IStatus ErrorUnsupportedVersion = new Status(ManagedTDK.TDKStatusCodes.ErrorUnsupportedVersion);
        public static readonly IStatus ErrorNotEnoughDataForTCPacketHeader = new Status(ManagedTDK.TDKStatusCodes.ErrorNotEnoughDataForTCPacketHeader);
        public static readonly IStatus ErrorNotEnoughDataForVDMPacketHeader = new Status(ManagedTDK.TDKStatusCodes.ErrorNotEnoughDataForVDMPacketHeader);
        public static readonly IStatus ErrorNotEnoughDataForPayloadAfterHeader = new Status(ManagedTDK.TDKStatusCodes.ErrorNotEnoughDataForPayloadAfterHeader);
        public static readonly IStatus ErrorDeviceFinderExtensionNotAvailable = new Status(ManagedTDK.TDKStatusCodes.ErrorDeviceFinderExtensionNotAvailable);
        public static readonly IStatus ErrorCommandPathNotAvailable = new Status(ManagedTDK.TDKStatusCodes.ErrorCommandPathNotAvailable);
        public static readonly IStatus ErrorNotAnNVMeDriverCommand = new Status(ManagedTDK.TDKStatusCodes.ErrorNotAnNVMeDriverCommand);
        /// <summary>
        /// The spelling Missmatch comes from the toolkit constant and must stay as it is, since the
        /// right side refers to that member by name.
        /// </summary>
        public static readonly IStatus ErrorVDMLengthValueAndMTUMissmatch = new Status(ManagedTDK.TDKStatusCodes.ErrorVDMLengthValueAndMTUMissmatch);
        public static readonly IStatus ErrorIncorrectVDMPadLen = new Status(ManagedTDK.TDKStatusCodes.ErrorIncorrectVDMPadLen);
        public static readonly IStatus ErrorNonDwordAlignedPacket = new Status(ManagedTDK.TDKStatusCodes.ErrorNonDwordAlignedPacket);
        public static readonly IStatus UserInsertedError = new Status(ManagedTDK.TDKStatusCodes.UserInsertedError);
        public static readonly IStatus QueuePairUnavailable = new Status(ManagedTDK.TDKStatusCodes.QueuePairUnavailable);
        public static readonly IStatus ErrorNoCompletionAvailable = new Status(ManagedTDK.TDKStatusCodes.ErrorNoCompletionAvailable);
        public static readonly IStatus MemoryAllocationFailed = new Status(ManagedTDK.TDKStatusCodes.MemoryAllocationFailed);
        public static readonly IStatus ErrorPerformingSPDKProbe = new Status(ManagedTDK.TDKStatusCodes.ErrorPerformingSPDKProbe);
        public static readonly IStatus ErrorPerformingSPDKControllerReset = new Status(ManagedTDK.TDKStatusCodes.ErrorPerformingSPDKControllerReset);
        /// <summary>
        /// Last field; static readonly fields initialize in declaration order, but none here
        /// depends on another, so the order has no effect.
        /// </summary>
        public static readonly IStatus MsftNvmeIoctlStorageSetPropertyCommandNotSupported = new Status(ManagedTDK.TDKStatusCodes.MsftNvmeIoctlStorageSetPropertyCommandNotSupported);
    }
}
