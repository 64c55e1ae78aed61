/*
 * Declares the enumerations used to describe package flags, product and catalog kinds,
 * requirements, service account checks, install and configuration progress, and product states.
 * Several enums give explicit numbers out of declaration order, so each name means its number, not
 * its position; reordering members changes nothing, but editing a number changes what any stored
 * value means.
 */
namespace WexInstaller.Core
{
    /// <summary>
    /// Members are single bits to be combined with |, but without a Flags attribute, so ToString of
    /// a combination such as 3 prints the number unless it equals All.
    /// </summary>
    public enum MsiInstallFeatureAttribute
    {
        /// <summary>
        /// 0x1f = 1|2|4|8|16, every flag below except NoUnsupportedAdvertise (0x20).
        /// </summary>
        All = 0x1f,
        DisallowAdvertise = 0x10,
        FavorAdvertise = 8,
        FavorLocal = 1,
        FavorSource = 2,
        FollowParent = 4,
        /// <summary>
        /// Zero means no bit set, so HasFlag(Hidden) is true for every value.
        /// </summary>
        Hidden = 0,
        NoUnsupportedAdvertise = 0x20
    }

    /// <summary>
    /// Any is 2, after X64 (1) and X86 (0), so numeric order does not follow declaration order.
    /// </summary>
    public enum PackageArchitecture
    {
        Any = 2,
        X64 = 1,
        X86 = 0
    }

    /// <summary>
    /// Values run CTP 0, Alpha 1, Beta 2, RC 3, GA 4, so a larger number is a later stage.
    /// </summary>
    public enum PackageMaturity
    {
        Alpha = 1,
        Beta = 2,
        CTP = 0,
        GA = 4,
        RC = 3
    }

    public enum PackagePlatform
    {
        Any = 1,
        Windows = 0
    }

    public enum PackageType
    {
        MSI = 0,
        ZIP = 1
    }

    /// <summary>
    /// Implicit values 0 to 3 rise with strength, so comparisons such as &gt;= Medium order by
    /// strength.
    /// </summary>
    public enum PasswordStrengthsEnum
    {
        Blank,
        Weak,
        Medium,
        Strong
    }

    public enum ProductCategoryType
    {
        AddIn = 3,
        Application = 1,
        Connector = 2,
        Documentation = 4,
        Server = 0,
        Tutorials = 5
    }

    public enum RequirementType
    {
        DotNetFramework40Client = 0,
        DotNetFramework40Full = 1,
        MinCacheDiskSize = 3,
        MinExcel2007 = 5,
        MinTargetDiskSize = 2,
        Python27 = 7,
        Python32 = 8,
        Python33 = 9,
        VCRuntime100 = 4,
        VisualStudio_9_10_11 = 10,
        VSTOv4 = 6
    }

    public enum ServiceAccountMissingRequirement
    {
        /// <summary>
        /// None is 0, so default(ServiceAccountMissingRequirement) reports nothing missing.
        /// </summary>
        None = 0,
        MatchedUsernamePassword = 1,
        LogonAsAServiceRight = 2,
        DirectoryPermissions = 3,
        Undefined = 4
    }

    /// <summary>
    /// No member is zero, so default(SetupTypeFlag) names no member.
    /// </summary>
    public enum SetupTypeFlag
    {
        Custom = 0x80,
        Full = 0x40
    }

    /// <summary>
    /// Numbers differ from PackageArchitecture (X86 is 1 here, 0 there), so the two cannot be cast
    /// into each other directly.
    /// </summary>
    public enum CatalogArchitecture
    {
        Unknown = 0,
        X86,
        X64,
        Any,
        Mixed
    }

    /// <summary>
    /// Where two names stand for one meaning, the second is an alias of the first.
    /// </summary>
    public enum ProductState
    {
        /// <summary>
        /// Absent shares 0 with Unknown, so default(ProductState) is both and ToString may print
        /// either name.
        /// </summary>
        Unknown = 0,
        Absent = Unknown,
        NotInstalled,
        NeedsInstall,
        Downloaded,
        DownloadError,
        DownloadWarning,
        NeedsUpgrade,
        Conflict,
        Installed,
        Upgraded,
        Upgrading = Upgraded,
        Updated = Upgraded,
        /// <summary>
        /// Each implicit value is one more than the member before it, alias or not: Upgraded and
        /// its aliases are 9, NewerInstalled 10, Configured 11, Error 15.
        /// </summary>
        NewerInstalled,
        VersionNewer = NewerInstalled,
        InstalledToLatest = NewerInstalled,
        Configured,
        Removed,
        PendingReboot,
        InstallRequestSuccessRequired,
        Error
    }

    public enum InstallAction
    {
        Installing,
        Changing,
        Removing
    }

    public enum ChainedInstallerAction
    {
        ProgressSetRange,
        ProgressSetPosition,
        StartInstallation,
        InstallingTo,
        ExecutingCommand,
        ConfigurationStarting,
        ConfiguringProduct,
        FinishingInstall,
        FinishingConfiguration,
        EndInstallation
    }

    public enum ConfigState
    {
        Uninitialized,
        Working,
        Finalized,
        Error,
        ConfigurationUnnecessary
    }

    public enum ConfigurationEventType
    {
        Info,
        Warning,
        Failed,
        EndWork
    }
}
