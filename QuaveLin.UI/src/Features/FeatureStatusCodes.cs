/*
 * Builds a fixed catalog of IStatus objects, one for each ManagedTDK.FeatureStatusCodes member
 * named below, so feature code can return or compare a ready-made status instead of creating one
 * each time. Each public static readonly field wraps the ManagedTDK member of the same name in one
 * new Status, and the field is typed as IStatus, so callers see only the interface and not the
 * concrete class. The initializers run in the order the fields are declared, and no field reads
 * another. All of them are therefore built no later than the first read of any field, and callers
 * have no call order to follow.
 */
using Command = System.Windows.Input.ICommand;

namespace QuaveLin.UI.Features
{
	/// <summary>
	/// Supported status codes for all features.
	/// This class maps an existing ManagedTDK.FeatureStatusCodes to a IStatus 
	/// </summary>
	public static class FeatureStatusCodes
	{
        /// <summary>
        /// Every field follows this pattern. ManagedTDK.FeatureStatusCodes.NotIntel is passed to
        /// one Status constructor call, and the result is stored once. Because the field is
        /// readonly, it cannot be reassigned after type initialization, so every read of NotIntel
        /// returns that same object. The ManagedTDK qualifier is required. Inside this class, the
        /// bare name FeatureStatusCodes resolves to this class itself, so
        /// FeatureStatusCodes.NotIntel would name this very field rather than the ManagedTDK
        /// member.
        /// </summary>
        public static readonly IStatus NotIntel = new Status(ManagedTDK.FeatureStatusCodes.NotIntel);

        /// <summary>
        /// DisableLogicalState and NotDisableLogicalState, declared much further down, are separate
        /// fields built from two different ManagedTDK members. Code that needs to react to both
        /// states has to name both fields, because neither one is derived from the other here.
        /// </summary>
        public static readonly IStatus DisableLogicalState = new Status(ManagedTDK.FeatureStatusCodes.DisableLogicalState);

        /// <summary>
        /// If any Status constructor call throws, type initialization fails as a whole. The code
        /// doing the read gets a TypeInitializationException, and every later access to any field
        /// of this class throws it again, not only the field whose code failed.
        /// </summary>
        public static readonly IStatus WrongGeneration = new Status(ManagedTDK.FeatureStatusCodes.WrongGeneration);

        /// <summary>
        /// Initializers run top to bottom, and a field reads as null until its own initializer has
        /// run. Status's constructor must therefore not read fields of this class: during
        /// initialization it would see null for the field being built and for every field declared
        /// after it.
        /// </summary>
        public static readonly IStatus InvalidGetLogId = new Status(ManagedTDK.FeatureStatusCodes.InvalidGetLogId);

        /// <summary>
        /// NoDeviceSelected and MultipleDevicesSelected are adjacent but independent. Each has its
        /// own Status object built from its own ManagedTDK member.
        /// </summary>
        public static readonly IStatus NoDeviceSelected = new Status(ManagedTDK.FeatureStatusCodes.NoDeviceSelected);

        public static readonly IStatus MultipleDevicesSelected = new Status(ManagedTDK.FeatureStatusCodes.MultipleDevicesSelected);

        /// <summary>
        /// SecurityFrozen through SecurityEnabled make up the Security-prefixed run.
        /// IEEESecurityEnabled and TCGSecurityLocked, declared further down, contain Security only
        /// in the middle of their names. A search on the Security prefix alone therefore misses
        /// them, although they are built the same way.
        /// </summary>
        public static readonly IStatus SecurityFrozen = new Status(ManagedTDK.FeatureStatusCodes.SecurityFrozen);

        public static readonly IStatus SecurityErasePreparedFailed = new Status(ManagedTDK.FeatureStatusCodes.SecurityErasePreparedFailed);

        public static readonly IStatus SecurityEraseUnitFailed = new Status(ManagedTDK.FeatureStatusCodes.SecurityEraseUnitFailed);

        public static readonly IStatus SecurityEnableFailed = new Status(ManagedTDK.FeatureStatusCodes.SecurityEnableFailed);

        /// <summary>
        /// RaidVolume, RaidMember and StorageSpaceMember sit together. Other fields with Raid in
        /// their names, such as TrimWrongRaidType, TrimUnhealthyRaid, TrimInvalidRaidOS,
        /// OptimizerRaidDetected and OptimizerRaidPrompt, are spread through later runs. Finding
        /// every one of them takes a search on the word rather than on this position.
        /// </summary>
        public static readonly IStatus RaidVolume = new Status(ManagedTDK.FeatureStatusCodes.RaidVolume);

        public static readonly IStatus RaidMember = new Status(ManagedTDK.FeatureStatusCodes.RaidMember);

        public static readonly IStatus StorageSpaceMember = new Status(ManagedTDK.FeatureStatusCodes.StorageSpaceMember);

        public static readonly IStatus SecurityNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SecurityNotSupported);

        public static readonly IStatus SecurityEnabled = new Status(ManagedTDK.FeatureStatusCodes.SecurityEnabled);

        public static readonly IStatus StandbyImmediateFailedSe = new Status(ManagedTDK.FeatureStatusCodes.StandbyImmediateFailedSe);

        /// <summary>
        /// Many fields follow the Invalid naming, starting here with InvalidFeatureId,
        /// InvalidPowerGovernorArgs and InvalidTempThresholdArgs, and they are not sorted. Keeping
        /// a field's name equal to the member it wraps is a convention only. The compiler checks
        /// that the ManagedTDK member in the initializer exists, not that it matches the field
        /// name, so a copied line left with the old argument still compiles.
        /// </summary>
        public static readonly IStatus InvalidFeatureId = new Status(ManagedTDK.FeatureStatusCodes.InvalidFeatureId);

        public static readonly IStatus InvalidPowerGovernorArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidPowerGovernorArgs);

        public static readonly IStatus InvalidTempThresholdArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidTempThresholdArgs);

        /// <summary>
        /// SanitizeNotSupported through SanitizeUnknownError form the first Sanitize run.
        /// SanitizeOverwriteNotSupported, SanitizeNeverBeenSanitized and SanitizeInProgress are
        /// declared far below, and AtaSanitizeWin8 sits in between. Code covering every sanitize
        /// outcome has to name the fields from all three places.
        /// </summary>
        public static readonly IStatus SanitizeNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SanitizeNotSupported);

        public static readonly IStatus SanitizeCryptoNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SanitizeCryptoNotSupported);

        public static readonly IStatus SanitizeBlockEraseNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SanitizeBlockEraseNotSupported);

        public static readonly IStatus SanitizeFrozen = new Status(ManagedTDK.FeatureStatusCodes.SanitizeFrozen);

        public static readonly IStatus SanitizeUnsupportedValue = new Status(ManagedTDK.FeatureStatusCodes.SanitizeUnsupportedValue);

        public static readonly IStatus SanitizeCommandFailed = new Status(ManagedTDK.FeatureStatusCodes.SanitizeCommandFailed);

        public static readonly IStatus SanitizeUnknownError = new Status(ManagedTDK.FeatureStatusCodes.SanitizeUnknownError);

        /// <summary>
        /// InvalidSecureEraseSetting sits next to the format-argument codes, not in the Security
        /// run above. AtaSecureEraseWin8, further down, is another separate field with erase in its
        /// name.
        /// </summary>
        public static readonly IStatus InvalidSecureEraseSetting = new Status(ManagedTDK.FeatureStatusCodes.InvalidSecureEraseSetting);

        /// <summary>
        /// InvalidLbaFormat spells Lba, while LBAReadFailed, LBAResizeTooLarge and NlogLBAMismatch
        /// spell LBA. C# identifiers are case-sensitive, so each reference must use exactly the
        /// casing declared here.
        /// </summary>
        public static readonly IStatus InvalidLbaFormat = new Status(ManagedTDK.FeatureStatusCodes.InvalidLbaFormat);

        public static readonly IStatus InvalidProtectionInformation = new Status(ManagedTDK.FeatureStatusCodes.InvalidProtectionInformation);

        public static readonly IStatus InvalidProtectionInformationLocation = new Status(ManagedTDK.FeatureStatusCodes.InvalidProtectionInformationLocation);

        /// <summary>
        /// InvalidMetadataSettings and InvalidFormatType end the format-argument run that begins
        /// with InvalidLbaFormat. Each field is independent, so changing one does not affect its
        /// neighbours.
        /// </summary>
        public static readonly IStatus InvalidMetadataSettings = new Status(ManagedTDK.FeatureStatusCodes.InvalidMetadataSettings);

        public static readonly IStatus InvalidFormatType = new Status(ManagedTDK.FeatureStatusCodes.InvalidFormatType);

        /// <summary>
        /// NoData is a single general code. It is distinct from the specific empty-result codes
        /// further down, such as NoPartitionsFound and NoNlogEvent, each of which wraps its own
        /// member.
        /// </summary>
        public static readonly IStatus NoData = new Status(ManagedTDK.FeatureStatusCodes.NoData);

        /// <summary>
        /// NotSupported is the general code. Many more specific ones exist, including
        /// TrimNotSupported, DipmNotSupported, WriteCacheNotSupported, SelfTestNotSupported,
        /// PELNotSupported and OCPNotSupported. Each is its own object, so returning the general
        /// field instead of a specific one changes which ManagedTDK member the caller reports.
        /// </summary>
        public static readonly IStatus NotSupported = new Status(ManagedTDK.FeatureStatusCodes.NotSupported);

        public static readonly IStatus InvalidSmbusAddressArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidSmbusAddressArgs);

        /// <summary>
        /// InvalidProperty, TooManyProperties, NoSetProperties and PropertyHasNoValue are adjacent
        /// codes built from four different ManagedTDK members. None of them is shared with another
        /// field.
        /// </summary>
        public static readonly IStatus InvalidProperty = new Status(ManagedTDK.FeatureStatusCodes.InvalidProperty);

        public static readonly IStatus TooManyProperties = new Status(ManagedTDK.FeatureStatusCodes.TooManyProperties);

        public static readonly IStatus NoSetProperties = new Status(ManagedTDK.FeatureStatusCodes.NoSetProperties);

        public static readonly IStatus PropertyHasNoValue = new Status(ManagedTDK.FeatureStatusCodes.PropertyHasNoValue);

        /// <summary>
        /// AtaSanitizeWin8 and AtaSecureEraseWin8 use the Ata prefix rather than the Sanitize or
        /// Security prefixes. Prefix searches for those runs will not find them.
        /// </summary>
        public static readonly IStatus AtaSanitizeWin8 = new Status(ManagedTDK.FeatureStatusCodes.AtaSanitizeWin8);

        public static readonly IStatus AtaSecureEraseWin8 = new Status(ManagedTDK.FeatureStatusCodes.AtaSecureEraseWin8);

        public static readonly IStatus InvalidSetMaxAddressArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidSetMaxAddressArgs);

        public static readonly IStatus InvalidMaxAddressParameter = new Status(ManagedTDK.FeatureStatusCodes.InvalidMaxAddressParameter);

        /// <summary>
        /// SmartSelfTestNotSupported and SmartSelfTestFailed are separate from SelfTestNotSupported
        /// and SelfTestFailed, which are declared far below. All four wrap different ManagedTDK
        /// members, so code that handles self-test outcomes may need both spellings.
        /// InvalidSelfTestArgs, next to them, is a fifth, unrelated field.
        /// </summary>
        public static readonly IStatus SmartSelfTestNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SmartSelfTestNotSupported);

        public static readonly IStatus SmartSelfTestFailed = new Status(ManagedTDK.FeatureStatusCodes.SmartSelfTestFailed);

        public static readonly IStatus InvalidSelfTestArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidSelfTestArgs);

        /// <summary>
        /// DipmNotSupported is a different field, wrapping a different member, from
        /// ConfigDIPMNoSupport further down. The two differ in both casing and wording, so neither
        /// name can stand in for the other.
        /// </summary>
        public static readonly IStatus DipmNotSupported = new Status(ManagedTDK.FeatureStatusCodes.DipmNotSupported);

        public static readonly IStatus WriteCacheNotSupported = new Status(ManagedTDK.FeatureStatusCodes.WriteCacheNotSupported);

        /// <summary>
        /// NoSctActionCode, NoSctFunctionCode and, a few lines below, InvalidSctDataTable all spell
        /// Sct with this casing. InvalidPhySpeed sits between them, unrelated by name.
        /// </summary>
        public static readonly IStatus NoSctActionCode = new Status(ManagedTDK.FeatureStatusCodes.NoSctActionCode);

        public static readonly IStatus NoSctFunctionCode = new Status(ManagedTDK.FeatureStatusCodes.NoSctFunctionCode);

        public static readonly IStatus InvalidPhySpeed = new Status(ManagedTDK.FeatureStatusCodes.InvalidPhySpeed);

        /// <summary>
        /// NoFwSource, and FwSourceTooLarge further down, abbreviate to Fw. FirmwareUpdateFailed
        /// and the Firmware run below spell the word out, so a search by either spelling alone
        /// misses the other.
        /// </summary>
        public static readonly IStatus NoFwSource = new Status(ManagedTDK.FeatureStatusCodes.NoFwSource);

        public static readonly IStatus FirmwareUpdateFailed = new Status(ManagedTDK.FeatureStatusCodes.FirmwareUpdateFailed);

        public static readonly IStatus ErrorReadingFile = new Status(ManagedTDK.FeatureStatusCodes.ErrorReadingFile);

        public static readonly IStatus InvalidSctDataTable = new Status(ManagedTDK.FeatureStatusCodes.InvalidSctDataTable);

        public static readonly IStatus InvalidFeatureControl = new Status(ManagedTDK.FeatureStatusCodes.InvalidFeatureControl);

        public static readonly IStatus InvalidWriteCacheState = new Status(ManagedTDK.FeatureStatusCodes.InvalidWriteCacheState);

        public static readonly IStatus InvalidPliTestTimeInterval = new Status(ManagedTDK.FeatureStatusCodes.InvalidPliTestTimeInterval);

        public static readonly IStatus InvalidPhysicalSectorSize = new Status(ManagedTDK.FeatureStatusCodes.InvalidPhysicalSectorSize);

        public static readonly IStatus SmartNotEnabled = new Status(ManagedTDK.FeatureStatusCodes.SmartNotEnabled);

        /// <summary>
        /// InvalidNlogData starts a name family that continues with InvalidNlogHeader,
        /// NlogParseFailed, FailedConvertNlogs, FailedToRetrieveNlogs and the Nlog-prefixed runs.
        /// NLogNotSupported, near the end, capitalises the L, so it has to be written exactly that
        /// way.
        /// </summary>
        public static readonly IStatus InvalidNlogData = new Status(ManagedTDK.FeatureStatusCodes.InvalidNlogData);

        public static readonly IStatus InvalidErrorRecoveryTimer = new Status(ManagedTDK.FeatureStatusCodes.InvalidErrorRecoveryTimer);

        public static readonly IStatus InvalidPvGeneration = new Status(ManagedTDK.FeatureStatusCodes.InvalidPvGeneration);

        /// <summary>
        /// FirmwareNoUpdate through FirmwareNoMapping form one contiguous Firmware run.
        /// FirmwareUseDCT, InvalidFirmwareModuleType and InvalidFirmwareSlotValue live elsewhere in
        /// the class, so the run's position does not bound the firmware-related codes.
        /// </summary>
        public static readonly IStatus FirmwareNoUpdate = new Status(ManagedTDK.FeatureStatusCodes.FirmwareNoUpdate);

        public static readonly IStatus FirmwareUpdateAvailable = new Status(ManagedTDK.FeatureStatusCodes.FirmwareUpdateAvailable);

        public static readonly IStatus FirmwareUnsupported = new Status(ManagedTDK.FeatureStatusCodes.FirmwareUnsupported);

        public static readonly IStatus FirmwarePreProduction = new Status(ManagedTDK.FeatureStatusCodes.FirmwarePreProduction);

        public static readonly IStatus FirmwareIcs = new Status(ManagedTDK.FeatureStatusCodes.FirmwareIcs);

        public static readonly IStatus FirmwareUseDos = new Status(ManagedTDK.FeatureStatusCodes.FirmwareUseDos);

        public static readonly IStatus FirmwareContactVendor = new Status(ManagedTDK.FeatureStatusCodes.FirmwareContactVendor);

        public static readonly IStatus FirmwareNoMapping = new Status(ManagedTDK.FeatureStatusCodes.FirmwareNoMapping);

        public static readonly IStatus InvalidAudience = new Status(ManagedTDK.FeatureStatusCodes.InvalidAudience);

        public static readonly IStatus InvalidFirmwareModuleType = new Status(ManagedTDK.FeatureStatusCodes.InvalidFirmwareModuleType);

        public static readonly IStatus NoMediaWear = new Status(ManagedTDK.FeatureStatusCodes.NoMediaWear);

        /// <summary>
        /// ErrorEnduranceAnalyzerResetValues and, further down, CantEnableEnduranceManager are the
        /// two fields with Endurance in their names. They are separate objects with no link between
        /// them here.
        /// </summary>
        public static readonly IStatus ErrorEnduranceAnalyzerResetValues = new Status(ManagedTDK.FeatureStatusCodes.ErrorEnduranceAnalyzerResetValues);

        /// <summary>
        /// NoNamespaceId through ControllerListInvalid form the contiguous namespace and controller
        /// run. NamespaceInvalidMultiPathIoCapabilities, NamespaceCapLargerThanSize and
        /// TooManyNamespaces are declared far below and are built the same way.
        /// </summary>
        public static readonly IStatus NoNamespaceId = new Status(ManagedTDK.FeatureStatusCodes.NoNamespaceId);

        public static readonly IStatus NoControllerId = new Status(ManagedTDK.FeatureStatusCodes.NoControllerId);

        public static readonly IStatus NoNamespaceSize = new Status(ManagedTDK.FeatureStatusCodes.NoNamespaceSize);

        public static readonly IStatus InvalidNamespaceManagementAction = new Status(ManagedTDK.FeatureStatusCodes.InvalidNamespaceManagementAction);

        public static readonly IStatus InvalidNamespaceId = new Status(ManagedTDK.FeatureStatusCodes.InvalidNamespaceId);

        /// <summary>
        /// The four CreateNamespace fields are adjacent. Each wraps the ManagedTDK member whose
        /// name it repeats in full.
        /// </summary>
        public static readonly IStatus CreateNamespaceInvalidFormat = new Status(ManagedTDK.FeatureStatusCodes.CreateNamespaceInvalidFormat);

        public static readonly IStatus CreateNamespaceInsufficientCapacity = new Status(ManagedTDK.FeatureStatusCodes.CreateNamespaceInsufficientCapacity);

        public static readonly IStatus CreateNamespaceExceededNumNamespaces = new Status(ManagedTDK.FeatureStatusCodes.CreateNamespaceExceededNumNamespaces);

        public static readonly IStatus CreateNamespaceThinProvisioningNotSupported = new Status(ManagedTDK.FeatureStatusCodes.CreateNamespaceThinProvisioningNotSupported);

        /// <summary>
        /// NamespaceAlreadyAttached and ControllerNotAttached are separate codes. Their names
        /// describe opposite sides of attachment, but each is its own Status object.
        /// </summary>
        public static readonly IStatus NamespaceAlreadyAttached = new Status(ManagedTDK.FeatureStatusCodes.NamespaceAlreadyAttached);

        public static readonly IStatus NamespaceIsPrivate = new Status(ManagedTDK.FeatureStatusCodes.NamespaceIsPrivate);

        public static readonly IStatus ControllerNotAttached = new Status(ManagedTDK.FeatureStatusCodes.ControllerNotAttached);

        public static readonly IStatus ControllerListInvalid = new Status(ManagedTDK.FeatureStatusCodes.ControllerListInvalid);

        /// <summary>
        /// InvalidPhyConfig and InvalidPhyConfigSettings differ only by a suffix. Referencing the
        /// wrong one still compiles, because both exist, so the exact name matters.
        /// </summary>
        public static readonly IStatus InvalidPhyConfig = new Status(ManagedTDK.FeatureStatusCodes.InvalidPhyConfig);

        public static readonly IStatus InvalidPhyConfigSettings = new Status(ManagedTDK.FeatureStatusCodes.InvalidPhyConfigSettings);

        public static readonly IStatus CantEnableEnduranceManager = new Status(ManagedTDK.FeatureStatusCodes.CantEnableEnduranceManager);

        /// <summary>
        /// InvalidAssertLogData and InvalidEventLogData sit together. InvalidAssertRecoveryType,
        /// near the end, and EventLogNotSupported, further down, are related by name only.
        /// </summary>
        public static readonly IStatus InvalidAssertLogData = new Status(ManagedTDK.FeatureStatusCodes.InvalidAssertLogData);

        public static readonly IStatus InvalidEventLogData = new Status(ManagedTDK.FeatureStatusCodes.InvalidEventLogData);

        /// <summary>
        /// HasPartition through FailedToPinFile form a run of partition and file codes.
        /// InvalidPartition, PartitionNotFormatted, NoPartitionsFound and MoreThanOnePartitionFound
        /// appear later. Between them, NoPartitionsFound and MoreThanOnePartitionFound cover the
        /// zero and more-than-one partition counts.
        /// </summary>
        public static readonly IStatus HasPartition = new Status(ManagedTDK.FeatureStatusCodes.HasPartition);

        public static readonly IStatus ResetWorkloadAttributesFail = new Status(ManagedTDK.FeatureStatusCodes.ResetWorkloadAttributesFail);

        /// <summary>
        /// TrimNotSupported stands apart from the contiguous Trim run that starts at
        /// TrimWrongRaidType. TRIMOptimizeNotSupported, the second-to-last field, uses upper-case
        /// TRIM and must be referenced with that casing.
        /// </summary>
        public static readonly IStatus TrimNotSupported = new Status(ManagedTDK.FeatureStatusCodes.TrimNotSupported);

        public static readonly IStatus NoDriveLetter = new Status(ManagedTDK.FeatureStatusCodes.NoDriveLetter);

        public static readonly IStatus NotNTFS = new Status(ManagedTDK.FeatureStatusCodes.NotNTFS);

        public static readonly IStatus DynamicPartition = new Status(ManagedTDK.FeatureStatusCodes.DynamicPartition);

        public static readonly IStatus NotEnoughFreeSpace = new Status(ManagedTDK.FeatureStatusCodes.NotEnoughFreeSpace);

        public static readonly IStatus InvalidPartitionOffset = new Status(ManagedTDK.FeatureStatusCodes.InvalidPartitionOffset);

        public static readonly IStatus VSSDisabled = new Status(ManagedTDK.FeatureStatusCodes.VSSDisabled);

        public static readonly IStatus ErrorCreatingPartitionHandle = new Status(ManagedTDK.FeatureStatusCodes.ErrorCreatingPartitionHandle);

        public static readonly IStatus ErrorCreatingFile = new Status(ManagedTDK.FeatureStatusCodes.ErrorCreatingFile);

        public static readonly IStatus ErrorChangingFileSize = new Status(ManagedTDK.FeatureStatusCodes.ErrorChangingFileSize);

        public static readonly IStatus FailedToPinFile = new Status(ManagedTDK.FeatureStatusCodes.FailedToPinFile);

        public static readonly IStatus UnsupportedOS = new Status(ManagedTDK.FeatureStatusCodes.UnsupportedOS);

        public static readonly IStatus InvalidPartition = new Status(ManagedTDK.FeatureStatusCodes.InvalidPartition);

        /// <summary>
        /// Canceled is spelled with one l, matching the member it wraps. No field named Cancelled
        /// exists in this class, so that spelling does not compile against it.
        /// </summary>
        public static readonly IStatus Canceled = new Status(ManagedTDK.FeatureStatusCodes.Canceled);

        /// <summary>
        /// TrimWrongRaidType through TrimFailedRestoringPrivileges form one contiguous run. New
        /// trim-related codes are easiest to find if they are added here, although placement
        /// affects only construction order.
        /// </summary>
        public static readonly IStatus TrimWrongRaidType = new Status(ManagedTDK.FeatureStatusCodes.TrimWrongRaidType);

        public static readonly IStatus TrimUnsupportedDriverVersion = new Status(ManagedTDK.FeatureStatusCodes.TrimUnsupportedDriverVersion);

        public static readonly IStatus TrimUnhealthyRaid = new Status(ManagedTDK.FeatureStatusCodes.TrimUnhealthyRaid);

        public static readonly IStatus TrimInvalidRaidOS = new Status(ManagedTDK.FeatureStatusCodes.TrimInvalidRaidOS);

        public static readonly IStatus TrimVSSHint = new Status(ManagedTDK.FeatureStatusCodes.TrimVSSHint);

        public static readonly IStatus TrimFileLBAs = new Status(ManagedTDK.FeatureStatusCodes.TrimFileLBAs);

        public static readonly IStatus TrimFailedSettingPrivileges = new Status(ManagedTDK.FeatureStatusCodes.TrimFailedSettingPrivileges);

        public static readonly IStatus TrimFailedRestoringPrivileges = new Status(ManagedTDK.FeatureStatusCodes.TrimFailedRestoringPrivileges);

        /// <summary>
        /// FailedToConnectToService is distinct from the WindowsService run below. Each of those
        /// fields wraps its own member.
        /// </summary>
        public static readonly IStatus FailedToConnectToService = new Status(ManagedTDK.FeatureStatusCodes.FailedToConnectToService);

        /// <summary>
        /// InvalidWriteSameLba, InvalidWriteSameCount and InvalidWriteSamePattern are three
        /// separate codes, one for each name suffix.
        /// </summary>
        public static readonly IStatus InvalidWriteSameLba = new Status(ManagedTDK.FeatureStatusCodes.InvalidWriteSameLba);

        public static readonly IStatus InvalidWriteSameCount = new Status(ManagedTDK.FeatureStatusCodes.InvalidWriteSameCount);

        public static readonly IStatus InvalidWriteSamePattern = new Status(ManagedTDK.FeatureStatusCodes.InvalidWriteSamePattern);

        public static readonly IStatus PartitionNotFormatted = new Status(ManagedTDK.FeatureStatusCodes.PartitionNotFormatted);

        public static readonly IStatus LBAReadFailed = new Status(ManagedTDK.FeatureStatusCodes.LBAReadFailed);

        public static readonly IStatus ErrorOpeningFile = new Status(ManagedTDK.FeatureStatusCodes.ErrorOpeningFile);

        /// <summary>
        /// Optimized and NotOptimized are a pair of separate objects. Code reporting either outcome
        /// must pick one field explicitly, since neither is derived from the other.
        /// </summary>
        public static readonly IStatus Optimized = new Status(ManagedTDK.FeatureStatusCodes.Optimized);

        public static readonly IStatus NotOptimized = new Status(ManagedTDK.FeatureStatusCodes.NotOptimized);

        /// <summary>
        /// NotImplemented is an IStatus value, not an exception. Returning it does not throw,
        /// unlike throwing System.NotImplementedException.
        /// </summary>
        public static readonly IStatus NotImplemented = new Status(ManagedTDK.FeatureStatusCodes.NotImplemented);

        /// <summary>
        /// ConfigDefragDisableFailed through ConfigDefragNotFound form a four-field run sharing the
        /// ConfigDefrag prefix.
        /// </summary>
        public static readonly IStatus ConfigDefragDisableFailed = new Status(ManagedTDK.FeatureStatusCodes.ConfigDefragDisableFailed);

        public static readonly IStatus ConfigDefragMessage = new Status(ManagedTDK.FeatureStatusCodes.ConfigDefragMessage);

        public static readonly IStatus ConfigDefragError = new Status(ManagedTDK.FeatureStatusCodes.ConfigDefragError);

        public static readonly IStatus ConfigDefragNotFound = new Status(ManagedTDK.FeatureStatusCodes.ConfigDefragNotFound);

        public static readonly IStatus IntelRAIDDetected = new Status(ManagedTDK.FeatureStatusCodes.IntelRAIDDetected);

        /// <summary>
        /// The WindowsService fields come in Stopped/NotStopped and Disabled/NotDisabled pairs,
        /// with WindowsServiceError between them. Each of the five wraps a different member.
        /// </summary>
        public static readonly IStatus WindowsServiceStopped = new Status(ManagedTDK.FeatureStatusCodes.WindowsServiceStopped);

        public static readonly IStatus WindowsServiceNotStopped = new Status(ManagedTDK.FeatureStatusCodes.WindowsServiceNotStopped);

        public static readonly IStatus WindowsServiceError = new Status(ManagedTDK.FeatureStatusCodes.WindowsServiceError);

        public static readonly IStatus WindowsServiceDisabled = new Status(ManagedTDK.FeatureStatusCodes.WindowsServiceDisabled);

        public static readonly IStatus WindowsServiceNotDisabled = new Status(ManagedTDK.FeatureStatusCodes.WindowsServiceNotDisabled);

        /// <summary>
        /// ConfigRollbackFailed is followed by ConfigWasNotTuned and ConfigAlreadyTuned, a pair
        /// naming opposite tuning states as two separate objects.
        /// </summary>
        public static readonly IStatus ConfigRollbackFailed = new Status(ManagedTDK.FeatureStatusCodes.ConfigRollbackFailed);

        public static readonly IStatus ConfigWasNotTuned = new Status(ManagedTDK.FeatureStatusCodes.ConfigWasNotTuned);

        public static readonly IStatus ConfigAlreadyTuned = new Status(ManagedTDK.FeatureStatusCodes.ConfigAlreadyTuned);

        /// <summary>
        /// RegistryError, RegistrySettingEnabled and RegistrySettingDisabled are adjacent. The
        /// enabled and disabled codes are separate fields rather than one status carrying a flag.
        /// </summary>
        public static readonly IStatus RegistryError = new Status(ManagedTDK.FeatureStatusCodes.RegistryError);

        public static readonly IStatus RegistrySettingEnabled = new Status(ManagedTDK.FeatureStatusCodes.RegistrySettingEnabled);

        public static readonly IStatus RegistrySettingDisabled = new Status(ManagedTDK.FeatureStatusCodes.RegistrySettingDisabled);

        /// <summary>
        /// The two ErrorChecking codes that follow RegistrySettingDisabled each wrap the ManagedTDK
        /// member of the same name, as does ErrorCheckingReadyboostService after them.
        /// </summary>
        public static readonly IStatus ErrorCheckingSuperfetchRegistry = new Status(ManagedTDK.FeatureStatusCodes.ErrorCheckingSuperfetchRegistry);

        public static readonly IStatus ErrorCheckingSuperfetchService = new Status(ManagedTDK.FeatureStatusCodes.ErrorCheckingSuperfetchService);

        public static readonly IStatus ErrorCheckingReadyboostService = new Status(ManagedTDK.FeatureStatusCodes.ErrorCheckingReadyboostService);

        /// <summary>
        /// DataIntegrityMismatch stands alone by name. No other field here shares its prefix.
        /// </summary>
        public static readonly IStatus DataIntegrityMismatch = new Status(ManagedTDK.FeatureStatusCodes.DataIntegrityMismatch);

        /// <summary>
        /// OptimizerErrorSettingFilePointerRaid through OptimizerNoBuffers form the contiguous
        /// Optimizer run. They are separate from Optimized and NotOptimized above.
        /// </summary>
        public static readonly IStatus OptimizerErrorSettingFilePointerRaid = new Status(ManagedTDK.FeatureStatusCodes.OptimizerErrorSettingFilePointerRaid);

        public static readonly IStatus OptimizerErrorWriteFileRaid = new Status(ManagedTDK.FeatureStatusCodes.OptimizerErrorWriteFileRaid);

        public static readonly IStatus OptimizerErrorVendorRead = new Status(ManagedTDK.FeatureStatusCodes.OptimizerErrorVendorRead);

        public static readonly IStatus OptimizerRaidDetected = new Status(ManagedTDK.FeatureStatusCodes.OptimizerRaidDetected);

        public static readonly IStatus OptimizerRaidPrompt = new Status(ManagedTDK.FeatureStatusCodes.OptimizerRaidPrompt);

        public static readonly IStatus OptimizerDecompressFileFailed = new Status(ManagedTDK.FeatureStatusCodes.OptimizerDecompressFileFailed);

        public static readonly IStatus OptimizerNoBuffers = new Status(ManagedTDK.FeatureStatusCodes.OptimizerNoBuffers);

        /// <summary>
        /// Running, Pending and NoStatus are built exactly like the failure codes. This class draws
        /// no line between progress states and errors, so any such distinction has to come from the
        /// wrapped ManagedTDK value or from callers.
        /// </summary>
        public static readonly IStatus Running = new Status(ManagedTDK.FeatureStatusCodes.Running);

        public static readonly IStatus ConfigDIPMNoSupport = new Status(ManagedTDK.FeatureStatusCodes.ConfigDIPMNoSupport);

        public static readonly IStatus NotPortable = new Status(ManagedTDK.FeatureStatusCodes.NotPortable);

        public static readonly IStatus FirmwareUseDCT = new Status(ManagedTDK.FeatureStatusCodes.FirmwareUseDCT);

        /// <summary>
        /// TCGNotActivated pairs with TCGActivated, declared further down, and TCGSecurityLocked is
        /// the last field. The three are independent objects.
        /// </summary>
        public static readonly IStatus TCGNotActivated = new Status(ManagedTDK.FeatureStatusCodes.TCGNotActivated);

        public static readonly IStatus Pending = new Status(ManagedTDK.FeatureStatusCodes.Pending);

        /// <summary>
        /// IEEEIncompatibleFirmware through IEEEEnableFailed form one four-field run.
        /// IEEESecurityEnabled sits here rather than in the Security run near the top.
        /// </summary>
        public static readonly IStatus IEEEIncompatibleFirmware = new Status(ManagedTDK.FeatureStatusCodes.IEEEIncompatibleFirmware);

        public static readonly IStatus IEEEAlreadySupported = new Status(ManagedTDK.FeatureStatusCodes.IEEEAlreadySupported);

        public static readonly IStatus IEEESecurityEnabled = new Status(ManagedTDK.FeatureStatusCodes.IEEESecurityEnabled);

        public static readonly IStatus IEEEEnableFailed = new Status(ManagedTDK.FeatureStatusCodes.IEEEEnableFailed);

        /// <summary>
        /// NVMeCommandPathNotSupported shares the NVMe prefix with NVMeResetFailed and NVMeNoReset,
        /// which are declared in other places.
        /// </summary>
        public static readonly IStatus NVMeCommandPathNotSupported = new Status(ManagedTDK.FeatureStatusCodes.NVMeCommandPathNotSupported);

        public static readonly IStatus TCGActivated = new Status(ManagedTDK.FeatureStatusCodes.TCGActivated);

        public static readonly IStatus StreamAllocationFailed = new Status(ManagedTDK.FeatureStatusCodes.StreamAllocationFailed);

        public static readonly IStatus ErrorWritingFile = new Status(ManagedTDK.FeatureStatusCodes.ErrorWritingFile);

        /// <summary>
        /// InvalidPPID and SetPPIDFailed are adjacent, and both use upper-case PPID.
        /// </summary>
        public static readonly IStatus InvalidPPID = new Status(ManagedTDK.FeatureStatusCodes.InvalidPPID);

        public static readonly IStatus SetPPIDFailed = new Status(ManagedTDK.FeatureStatusCodes.SetPPIDFailed);

        public static readonly IStatus FailedFormat = new Status(ManagedTDK.FeatureStatusCodes.FailedFormat);

        public static readonly IStatus NotAsserted = new Status(ManagedTDK.FeatureStatusCodes.NotAsserted);

        public static readonly IStatus NoStatus = new Status(ManagedTDK.FeatureStatusCodes.NoStatus);

        /// <summary>
        /// InvalidCommitActionValue and InvalidFirmwareSlotValue are adjacent. The other
        /// commit-action field, declared near the telemetry codes, is a separate object.
        /// </summary>
        public static readonly IStatus InvalidCommitActionValue = new Status(ManagedTDK.FeatureStatusCodes.InvalidCommitActionValue);

        public static readonly IStatus InvalidFirmwareSlotValue = new Status(ManagedTDK.FeatureStatusCodes.InvalidFirmwareSlotValue);

        /// <summary>
        /// NVMeResetFailed and NVMeNoReset, declared much later, are different fields wrapping
        /// different members.
        /// </summary>
        public static readonly IStatus NVMeResetFailed = new Status(ManagedTDK.FeatureStatusCodes.NVMeResetFailed);

        /// <summary>
        /// FailedConvertNlogs through NlogXorDisablingError form the first Nlog run. A second run,
        /// NlogRecoverableNandError through NlogSMARTPrefail, appears near NlogParseFailed and
        /// FailedToRetrieveNlogs further down.
        /// </summary>
        public static readonly IStatus FailedConvertNlogs = new Status(ManagedTDK.FeatureStatusCodes.FailedConvertNlogs);

        public static readonly IStatus EndNlogBuffer = new Status(ManagedTDK.FeatureStatusCodes.EndNlogBuffer);

        public static readonly IStatus NoNlogEvent = new Status(ManagedTDK.FeatureStatusCodes.NoNlogEvent);

        public static readonly IStatus NlogDieOffline = new Status(ManagedTDK.FeatureStatusCodes.NlogDieOffline);

        public static readonly IStatus NlogDisableLogical = new Status(ManagedTDK.FeatureStatusCodes.NlogDisableLogical);

        public static readonly IStatus NlogCriticalHardware = new Status(ManagedTDK.FeatureStatusCodes.NlogCriticalHardware);

        public static readonly IStatus NlogCriticalNand = new Status(ManagedTDK.FeatureStatusCodes.NlogCriticalNand);

        public static readonly IStatus NlogCriticalFirmware = new Status(ManagedTDK.FeatureStatusCodes.NlogCriticalFirmware);

        public static readonly IStatus NlogLBAMismatch = new Status(ManagedTDK.FeatureStatusCodes.NlogLBAMismatch);

        public static readonly IStatus NlogDataLossNandError = new Status(ManagedTDK.FeatureStatusCodes.NlogDataLossNandError);

        public static readonly IStatus NlogXorDisablingError = new Status(ManagedTDK.FeatureStatusCodes.NlogXorDisablingError);

        /// <summary>
        /// FailedInitializeWMI, FailedWMIQuery and FailedRetrieveNextObject are adjacent, and each
        /// wraps its own member.
        /// </summary>
        public static readonly IStatus FailedInitializeWMI = new Status(ManagedTDK.FeatureStatusCodes.FailedInitializeWMI);

        public static readonly IStatus FailedWMIQuery = new Status(ManagedTDK.FeatureStatusCodes.FailedWMIQuery);

        public static readonly IStatus FailedRetrieveNextObject = new Status(ManagedTDK.FeatureStatusCodes.FailedRetrieveNextObject);

        public static readonly IStatus PanicDetected = new Status(ManagedTDK.FeatureStatusCodes.PanicDetected);

        public static readonly IStatus RestrictOS = new Status(ManagedTDK.FeatureStatusCodes.RestrictOS);

        /// <summary>
        /// NoPartitionsFound belongs by name with the partition codes declared higher up.
        /// FailedCreateDirectory and InvalidDirectoryPath follow as separate codes.
        /// </summary>
        public static readonly IStatus NoPartitionsFound = new Status(ManagedTDK.FeatureStatusCodes.NoPartitionsFound);

        public static readonly IStatus FailedCreateDirectory = new Status(ManagedTDK.FeatureStatusCodes.FailedCreateDirectory);

        public static readonly IStatus InvalidNlogHeader = new Status(ManagedTDK.FeatureStatusCodes.InvalidNlogHeader);

        public static readonly IStatus InvalidDirectoryPath = new Status(ManagedTDK.FeatureStatusCodes.InvalidDirectoryPath);

        /// <summary>
        /// NotDisableLogicalState is the counterpart field to DisableLogicalState near the top. The
        /// two are independent objects.
        /// </summary>
        public static readonly IStatus NotDisableLogicalState = new Status(ManagedTDK.FeatureStatusCodes.NotDisableLogicalState);

        /// <summary>
        /// BackgroundProcessRunning and BackgroundProcessNotRunning are a pair of separate objects,
        /// one for each state.
        /// </summary>
        public static readonly IStatus BackgroundProcessRunning = new Status(ManagedTDK.FeatureStatusCodes.BackgroundProcessRunning);

        public static readonly IStatus BackgroundProcessNotRunning = new Status(ManagedTDK.FeatureStatusCodes.BackgroundProcessNotRunning);

        /// <summary>
        /// TelemetryFailed is one of several Telemetry fields. TelemetryLogTooSmall,
        /// TelemetryObjIncomplete and TelemetryLogUnsupported are declared further down.
        /// </summary>
        public static readonly IStatus TelemetryFailed = new Status(ManagedTDK.FeatureStatusCodes.TelemetryFailed);

        /// <summary>
        /// InvalidAggregateThresholdArgs, InvalidAggregateTimeArgs and AggregateDataRetrieveFailed
        /// form the three-field Aggregate group.
        /// </summary>
        public static readonly IStatus InvalidAggregateThresholdArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidAggregateThresholdArgs);

        public static readonly IStatus InvalidAggregateTimeArgs = new Status(ManagedTDK.FeatureStatusCodes.InvalidAggregateTimeArgs);

        public static readonly IStatus AggregateDataRetrieveFailed = new Status(ManagedTDK.FeatureStatusCodes.AggregateDataRetrieveFailed);

        /// <summary>
        /// InvalidEyeDiagramGroup and InvalidLaneSelection are adjacent argument codes with no
        /// shared name prefix.
        /// </summary>
        public static readonly IStatus InvalidEyeDiagramGroup = new Status(ManagedTDK.FeatureStatusCodes.InvalidEyeDiagramGroup);

        public static readonly IStatus InvalidLaneSelection = new Status(ManagedTDK.FeatureStatusCodes.InvalidLaneSelection);

        public static readonly IStatus AlreadyLogging = new Status(ManagedTDK.FeatureStatusCodes.AlreadyLogging);

        public static readonly IStatus DeviceStatusTriggered = new Status(ManagedTDK.FeatureStatusCodes.DeviceStatusTriggered);

        /// <summary>
        /// SelfTestNotSupported, SelfTestInProgress and, a few lines below, SelfTestFailed are the
        /// non-Smart self-test codes. They are distinct from the SmartSelfTest fields near the top.
        /// </summary>
        public static readonly IStatus SelfTestNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SelfTestNotSupported);

        public static readonly IStatus SelfTestInProgress = new Status(ManagedTDK.FeatureStatusCodes.SelfTestInProgress);

        /// <summary>
        /// InvalidSectorSizeMaxAddress joins InvalidSetMaxAddressArgs, InvalidMaxAddressParameter
        /// and MaxAddressNotSupported as fields containing MaxAddress. They are declared in three
        /// places.
        /// </summary>
        public static readonly IStatus InvalidSectorSizeMaxAddress = new Status(ManagedTDK.FeatureStatusCodes.InvalidSectorSizeMaxAddress);

        public static readonly IStatus NVMeNoReset = new Status(ManagedTDK.FeatureStatusCodes.NVMeNoReset);

        public static readonly IStatus PCIeLinkTestFailed = new Status(ManagedTDK.FeatureStatusCodes.PCIeLinkTestFailed);

        public static readonly IStatus TelemetryLogTooSmall = new Status(ManagedTDK.FeatureStatusCodes.TelemetryLogTooSmall);

        public static readonly IStatus TelemetryObjIncomplete = new Status(ManagedTDK.FeatureStatusCodes.TelemetryObjIncomplete);

        public static readonly IStatus SelfTestFailed = new Status(ManagedTDK.FeatureStatusCodes.SelfTestFailed);

        public static readonly IStatus NamespaceInvalidMultiPathIoCapabilities = new Status(ManagedTDK.FeatureStatusCodes.NamespaceInvalidMultiPathIoCapabilities);

        public static readonly IStatus EventLogNotSupported = new Status(ManagedTDK.FeatureStatusCodes.EventLogNotSupported);

        public static readonly IStatus PCIeIDSwitchFailed = new Status(ManagedTDK.FeatureStatusCodes.PCIeIDSwitchFailed);

        public static readonly IStatus CannotSpecifyCommitActionMsft = new Status(ManagedTDK.FeatureStatusCodes.CannotSpecifyCommitActionMsft);

        public static readonly IStatus TelemetryLogUnsupported = new Status(ManagedTDK.FeatureStatusCodes.TelemetryLogUnsupported);

        /// <summary>
        /// NoInputSource and UseSMARTFeature are adjacent. UseSMARTFeature spells SMART in
        /// capitals, unlike the SmartSelfTest and SmartNotEnabled fields.
        /// </summary>
        public static readonly IStatus NoInputSource = new Status(ManagedTDK.FeatureStatusCodes.NoInputSource);

        public static readonly IStatus UseSMARTFeature = new Status(ManagedTDK.FeatureStatusCodes.UseSMARTFeature);

        public static readonly IStatus FwSourceTooLarge = new Status(ManagedTDK.FeatureStatusCodes.FwSourceTooLarge);

        /// <summary>
        /// SanitizeOverwriteNotSupported, SanitizeNeverBeenSanitized and SanitizeInProgress form
        /// the second Sanitize run. The first run is near the top of the class.
        /// </summary>
        public static readonly IStatus SanitizeOverwriteNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SanitizeOverwriteNotSupported);

        public static readonly IStatus SanitizeNeverBeenSanitized = new Status(ManagedTDK.FeatureStatusCodes.SanitizeNeverBeenSanitized);

        public static readonly IStatus SanitizeInProgress = new Status(ManagedTDK.FeatureStatusCodes.SanitizeInProgress);

        public static readonly IStatus NlogParseFailed = new Status(ManagedTDK.FeatureStatusCodes.NlogParseFailed);

        public static readonly IStatus FailedToRetrieveNlogs = new Status(ManagedTDK.FeatureStatusCodes.FailedToRetrieveNlogs);

        /// <summary>
        /// NlogRecoverableNandError through NlogSMARTPrefail form the second Nlog run, declared
        /// apart from the first.
        /// </summary>
        public static readonly IStatus NlogRecoverableNandError = new Status(ManagedTDK.FeatureStatusCodes.NlogRecoverableNandError);

        public static readonly IStatus NlogNonCriticalTemp = new Status(ManagedTDK.FeatureStatusCodes.NlogNonCriticalTemp);

        public static readonly IStatus NlogInterfaceError = new Status(ManagedTDK.FeatureStatusCodes.NlogInterfaceError);

        public static readonly IStatus NlogDriveTimeout = new Status(ManagedTDK.FeatureStatusCodes.NlogDriveTimeout);

        public static readonly IStatus NlogSMARTPrefail = new Status(ManagedTDK.FeatureStatusCodes.NlogSMARTPrefail);

        /// <summary>
        /// InvalidProvisioningConfiguration, MissingProvisioningOption and
        /// UnsupportedProvisioningGoal form the Provisioning group.
        /// </summary>
        public static readonly IStatus InvalidProvisioningConfiguration = new Status(ManagedTDK.FeatureStatusCodes.InvalidProvisioningConfiguration);

        public static readonly IStatus MissingProvisioningOption = new Status(ManagedTDK.FeatureStatusCodes.MissingProvisioningOption);

        public static readonly IStatus UnsupportedProvisioningGoal = new Status(ManagedTDK.FeatureStatusCodes.UnsupportedProvisioningGoal);

        public static readonly IStatus MaxAddressNotSupported = new Status(ManagedTDK.FeatureStatusCodes.MaxAddressNotSupported);

        /// <summary>
        /// ContextNotEstablished and ContextAlreadyEstablished are opposite-state codes held as two
        /// separate objects.
        /// </summary>
        public static readonly IStatus ContextNotEstablished = new Status(ManagedTDK.FeatureStatusCodes.ContextNotEstablished);

        public static readonly IStatus ContextAlreadyEstablished = new Status(ManagedTDK.FeatureStatusCodes.ContextAlreadyEstablished);

        public static readonly IStatus InvalidPersistentLogAction = new Status(ManagedTDK.FeatureStatusCodes.InvalidPersistentLogAction);

        public static readonly IStatus UnsupportedConfiguration = new Status(ManagedTDK.FeatureStatusCodes.UnsupportedConfiguration);

        public static readonly IStatus NamespaceCapLargerThanSize = new Status(ManagedTDK.FeatureStatusCodes.NamespaceCapLargerThanSize);

        public static readonly IStatus OptaneAcceleratedNoUpdate = new Status(ManagedTDK.FeatureStatusCodes.OptaneAcceleratedNoUpdate);

        public static readonly IStatus InsufficientPrivileges = new Status(ManagedTDK.FeatureStatusCodes.InsufficientPrivileges);

        /// <summary>
        /// FailedToConfigureHisto, FailedToValidateHisto and InvalidHistoInput form the three-field
        /// Histo group.
        /// </summary>
        public static readonly IStatus FailedToConfigureHisto = new Status(ManagedTDK.FeatureStatusCodes.FailedToConfigureHisto);

        public static readonly IStatus FailedToValidateHisto = new Status(ManagedTDK.FeatureStatusCodes.FailedToValidateHisto);

        public static readonly IStatus InvalidHistoInput = new Status(ManagedTDK.FeatureStatusCodes.InvalidHistoInput);

        public static readonly IStatus TooManyNamespaces = new Status(ManagedTDK.FeatureStatusCodes.TooManyNamespaces);

        public static readonly IStatus LBAResizeTooLarge = new Status(ManagedTDK.FeatureStatusCodes.LBAResizeTooLarge);

        public static readonly IStatus SetOptionalNVMNotSupported = new Status(ManagedTDK.FeatureStatusCodes.SetOptionalNVMNotSupported);

        public static readonly IStatus TimestampNotSupported = new Status(ManagedTDK.FeatureStatusCodes.TimestampNotSupported);

        public static readonly IStatus NLogNotSupported = new Status(ManagedTDK.FeatureStatusCodes.NLogNotSupported);

        /// <summary>
        /// PELParseFailed and PELCorrupted sit together. PELNotSupported comes two fields later,
        /// after InvalidMode and MoreThanOnePartitionFound.
        /// </summary>
        public static readonly IStatus PELParseFailed = new Status(ManagedTDK.FeatureStatusCodes.PELParseFailed);

        public static readonly IStatus PELCorrupted = new Status(ManagedTDK.FeatureStatusCodes.PELCorrupted);

        public static readonly IStatus InvalidMode = new Status(ManagedTDK.FeatureStatusCodes.InvalidMode);

        public static readonly IStatus MoreThanOnePartitionFound = new Status(ManagedTDK.FeatureStatusCodes.MoreThanOnePartitionFound);

        public static readonly IStatus PELNotSupported = new Status(ManagedTDK.FeatureStatusCodes.PELNotSupported);

        /// <summary>
        /// InvalidNumberOfErrorInjections and InvalidErrorInjectionConfiguration form the
        /// error-injection pair.
        /// </summary>
        public static readonly IStatus InvalidNumberOfErrorInjections = new Status(ManagedTDK.FeatureStatusCodes.InvalidNumberOfErrorInjections);

        public static readonly IStatus InvalidErrorInjectionConfiguration = new Status(ManagedTDK.FeatureStatusCodes.InvalidErrorInjectionConfiguration);

        public static readonly IStatus OCPNotSupported = new Status(ManagedTDK.FeatureStatusCodes.OCPNotSupported);

        public static readonly IStatus InvalidAssertRecoveryType = new Status(ManagedTDK.FeatureStatusCodes.InvalidAssertRecoveryType);

        public static readonly IStatus TRIMOptimizeNotSupported = new Status(ManagedTDK.FeatureStatusCodes.TRIMOptimizeNotSupported);

        /// <summary>
        /// This is the last field, so it is initialized last. No field reads another, so a code
        /// added after it changes only the construction order, not any value.
        /// </summary>
        public static readonly IStatus TCGSecurityLocked = new Status(ManagedTDK.FeatureStatusCodes.TCGSecurityLocked);
    }
}
