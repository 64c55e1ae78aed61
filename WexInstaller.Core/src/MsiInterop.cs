/*
 * Declares the msi.dll functions the installer calls, plus enums whose numeric values equal
 * Windows Installer's own codes, so return values can be cast and compared directly. The W entry
 * points with CharSet.Unicode pass strings as UTF-16. ChainedInstaller uses the install,
 * configure, UI and log functions, and Product uses the query functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WexInstaller.Core
{
  /// <summary>
  /// Windows Installer error codes returned by msi.dll.
  /// </summary>
  public enum MSIEnumError : uint
  {
    Success = 0,
    InvalidHandle = 6,
    InvalidParameter = 87,
    /// <summary>
    /// Returned when a buffer is too small; Product.GetProductInfo treats it like any other failure
    /// and yields null.
    /// </summary>
    MoreData = 234,
    NoMoreItems = 259,
    /// <summary>
    /// Returned after the UI handler answers IDCANCEL; Product reports it as cancelled, not as an
    /// error.
    /// </summary>
    InstallUserExit = 1602,
    InstallFailure = 1603,
    UnknownProduct = 1605,
    UnknownFeature = 1606,
    UnknownProperty = 1608,
    InstallPackageOpenFailed = 1619,
    /// <summary>
    /// Counted as success; Product maps it to its restart-needed states.
    /// </summary>
    SuccessRebootRequired = 3010
  }

  /// <summary>
  /// Windows Installer INSTALLSTATE values.
  /// </summary>
  public enum InstallState
  {
    InvalidArg = -2,
    Unknown = -1,
    Advertised = 1,
    /// <summary>
    /// Passed to MsiConfigureProductEx to remove a product.
    /// </summary>
    Absent = 2,
    Local = 3,
    Source = 4,
    /// <summary>
    /// Passed to MsiConfigureProductEx to change features through ADDLOCAL and REMOVE on the
    /// command line.
    /// </summary>
    Default = 5
  }

  /// <summary>
  /// Windows Installer INSTALLMESSAGE values, as passed to an external UI handler.
  /// </summary>
  public enum InstallMessage
  {
    FatalExit = 0x00000000,
    Error = 0x01000000,
    Warning = 0x02000000,
    User = 0x03000000,
    Info = 0x04000000,
    OutOfDiskSpace = 0x07000000,
    ActionStart = 0x08000000,
    ActionData = 0x09000000,
    Progress = 0x0A000000,
    CommonData = 0x0B000000,
    Initialize = 0x0C000000,
    Terminate = 0x0D000000
  }

  /// <summary>
  /// The handler's int return tells Windows Installer how to go on; the message text arrives as a
  /// UTF-16 string.
  /// </summary>
  public delegate int InstallUIHandler(IntPtr context, uint messageType, [MarshalAs(UnmanagedType.LPWStr)] string message);

  /// <summary>
  /// The msi.dll functions that the installer calls.
  /// </summary>
  public static class MsiInterop
  {
    /// <summary>
    /// Passed with the next constant to MsiEnableLog by ChainedInstaller: a verbose log appended to
    /// the existing file.
    /// </summary>
    public const uint LogModeVerbose = 0x1000;
    public const uint LogAttributesAppend = 1;
    /// <summary>
    /// Switches Windows Installer's own dialogs off, so only the external handler sees messages.
    /// </summary>
    public const uint UILevelNone = 2;
    /// <summary>
    /// The filter ChainedInstaller.Install passes to MsiSetExternalUI together with its handler.
    /// </summary>
    public const uint MessageFilter = 0x0F000000 | 0x08000000 | 0x0A000000 | 0x04000000 | 0x01000000 | 0x02000000;

    [DllImport("msi.dll", EntryPoint = "MsiOpenDatabaseW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiOpenDatabase(string szDatabasePath, IntPtr szPersist, out UIntPtr phDatabase);

    [DllImport("msi.dll", EntryPoint = "MsiDatabaseOpenViewW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiDatabaseOpenView(UIntPtr hDatabase, string szQuery, ref UIntPtr phView);

    [DllImport("msi.dll")]
    public static extern MSIEnumError MsiViewExecute(UIntPtr hView, UIntPtr hRecord);

    [DllImport("msi.dll")]
    public static extern MSIEnumError MsiDatabaseCommit(UIntPtr hDatabase);

    [DllImport("msi.dll")]
    public static extern MSIEnumError MsiCloseHandle(UIntPtr hAny);

    [DllImport("msi.dll", EntryPoint = "MsiEnumRelatedProductsW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiEnumRelatedProducts(string lpUpgradeCode, int dwReserved, int iProductIndex, StringBuilder lpProductBuf);

    /// <summary>
    /// pcchBuf is in and out: the buffer size in characters going in, and the length written coming
    /// out.
    /// </summary>
    [DllImport("msi.dll", EntryPoint = "MsiLocateComponentW", CharSet = CharSet.Unicode)]
    public static extern InstallState MsiLocateComponent(string szComponent, StringBuilder lpPathBuf, ref uint pcchBuf);

    [DllImport("msi.dll", EntryPoint = "MsiQueryProductStateW", CharSet = CharSet.Unicode)]
    public static extern InstallState MsiQueryProductState(string szProduct);

    [DllImport("msi.dll", EntryPoint = "MsiQueryFeatureStateW", CharSet = CharSet.Unicode)]
    public static extern InstallState MsiQueryFeatureState(string szProduct, string szFeature);

    /// <summary>
    /// pcchValueBuf works the same way: the buffer's capacity in characters going in, and the
    /// value's length coming out.
    /// </summary>
    [DllImport("msi.dll", EntryPoint = "MsiGetProductInfoW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiGetProductInfo(string szProduct, string szProperty, StringBuilder lpValueBuf, ref uint pcchValueBuf);

    [DllImport("msi.dll", EntryPoint = "MsiInstallProductW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiInstallProduct(string szPackagePath, string szCommandLine);

    [DllImport("msi.dll", EntryPoint = "MsiConfigureProductExW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiConfigureProductEx(string szProduct, int iInstallLevel, InstallState eInstallState, string szCommandLine);

    /// <summary>
    /// Returns the handler that was set before; passing null with a zero filter removes the
    /// handler.
    /// </summary>
    [DllImport("msi.dll", EntryPoint = "MsiSetExternalUIW", CharSet = CharSet.Unicode)]
    public static extern IntPtr MsiSetExternalUI(InstallUIHandler puiHandler, uint dwMessageFilter, IntPtr pvContext);

    [DllImport("msi.dll", EntryPoint = "MsiEnableLogW", CharSet = CharSet.Unicode)]
    public static extern MSIEnumError MsiEnableLog(uint dwLogMode, string szLogFile, uint dwLogAttributes);

    [DllImport("msi.dll")]
    public static extern uint MsiSetInternalUI(uint dwUILevel, ref IntPtr phWnd);
  }
}
