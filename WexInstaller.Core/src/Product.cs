/*
 * Models one manifest product and drives Windows Installer for it. PostInitialize reads the
 * installed state, product code, version and feature states, and the proposal flags set by the UI
 * decide what MakeChanges does: remove, change features, or install or upgrade. RunAction wraps
 * each action in a one-package ChainedInstaller on a thread-pool thread and posts progress and
 * completion back through an AsyncOperation. Download fills the product cache with a WebClient;
 * CancelActions stops a download or, through the cancelled flag, the running action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace WexInstaller.Core
{
  /// <summary>
  /// A product of the manifest: its packages, its state on this machine, and the Windows
  /// Installer actions that download, install, change, upgrade and remove it.
  /// </summary>
  public class Product : ProductElement
  {
    /// <summary>
    /// Unknown means no particular state; CurrentState then derives NeedsInstall from pending
    /// changes.
    /// </summary>
    private ProductState state = ProductState.Unknown;
    private ProductConfigurationController controller;
    private WebClient webClient;
    private ChainedInstaller installer;
    /// <summary>
    /// Copied into each update's Cancel, so the next Windows Installer message is answered with
    /// cancel; reset at the start of every action.
    /// </summary>
    private bool cancelled;
    private string installedVersion;
    /// <summary>
    /// A snapshot of registry values and the install folder, taken while the product is installed,
    /// so those values stay readable after removal.
    /// </summary>
    private Dictionary<string, string> installedValues = new Dictionary<string, string>();

    public event DownloadProgressChangedEventHandler DownloadProductProgressChanged;
    public event AsyncCompletedEventHandler DownloadProductCompleted;
    public event ProductMSIActionProgressHandler ProductMSIActionProgressChanged;
    public event ProductMSIActionCompleteHandler ProductMSIActionCompleted;

    public Product()
    {
      Packages = new List<Package>();
      ShouldInstall = true;
    }

    [XmlAttribute("version")]
    public string Version { get; set; }

    [XmlAttribute("upgradeId")]
    public string UpgradeId { get; set; }

    [XmlAttribute("urlBase")]
    public string UrlBase { get; set; }

    [XmlAttribute("mutualExclusive")]
    public string MutualExclusive { get; set; }

    /// <summary>
    /// The key under HKEY_LOCAL_MACHINE where the product's package registers its folders.
    /// </summary>
    [XmlAttribute("registryKey")]
    public string RegistryKey { get; set; }

    [XmlElement("Package")]
    public List<Package> Packages { get; set; }

    [XmlIgnore]
    public bool Installed { get; private set; }

    [XmlIgnore]
    public bool ProposedInstalled { get; set; }

    [XmlIgnore]
    public bool IsUpgrade { get; set; }

    [XmlIgnore]
    public bool ShouldInstall { get; set; }

    [XmlIgnore]
    public bool UseCurrentlyInstalledPackage { get; set; }

    [XmlIgnore]
    public string InstallationPath { get; set; }

    /// <summary>
    /// The installed product's code; null when the product is not installed.
    /// </summary>
    [XmlIgnore]
    public string ProductCode { get; private set; }

    /// <summary>
    /// An installed product with proposed changes reports NeedsInstall until they are made.
    /// </summary>
    [XmlIgnore]
    public ProductState CurrentState
    {
      // Example: an installed product in Unknown state with one feature proposed for adding
      // reports NeedsInstall.
      get { return (state == ProductState.Unknown && Installed && HasChanges()) ? ProductState.NeedsInstall : state; }
    }

    [XmlIgnore]
    public PackageArchitecture Architecture
    {
      // Comes from the first package; Any when there is none.
      get { return Packages.Count > 0 ? Packages[0].Architecture : PackageArchitecture.Any; }
    }

    [XmlIgnore]
    public string TitleWithVersion
    {
      get { return string.Format("{0} {1}", Title, Version); }
    }

    [XmlIgnore]
    public string TitleWithVersionAndArchitecture
    {
      get { return string.Format("{0} {1} - {2}", Title, Version, Architecture); }
    }

    private ProductCategoryType Category
    {
      // Requires the parent to be a ProductCategory; with any other parent the cast yields null
      // and the access throws.
      get { return (Parent as ProductCategory).Type; }
    }

    [XmlIgnore]
    public bool IsServerProduct { get { return Category == ProductCategoryType.Server; } }

    [XmlIgnore]
    public bool IsDocumentsProduct { get { return Category == ProductCategoryType.Documentation; } }

    [XmlIgnore]
    public bool IsExamplesProduct { get { return Category == ProductCategoryType.Tutorials; } }

    /// <summary>
    /// A case-sensitive substring test on Name.
    /// </summary>
    [XmlIgnore]
    public bool IsMemAgentProduct { get { return Name.Contains("agent"); } }

    [XmlIgnore]
    public Product MutualExcludedProduct
    {
      // Looked up by id on every read, never cached.
      get { return string.IsNullOrEmpty(MutualExclusive) ? null : ProductManager.GetProductById(MutualExclusive); }
    }

    /// <summary>
    /// Server products are configured after installation; other products need no configuration.
    /// </summary>
    [XmlIgnore]
    public ProductConfigurationController Controller
    {
      get
      {
        // Created once, on first read, and only for server products; every other product gets
        // null.
        if (controller == null && IsServerProduct)
          controller = new ServerProductConfigurationController(this);
        return controller;
      }
    }

    private string PackagePath
    {
      // Only the first package is cached, downloaded and installed; this requires at least one
      // package.
      get { return InstallerConfiguration.ProductCachePath + Packages[0].FileName; }
    }

    /// <summary>
    /// The package is in the product cache, or the installed one serves.
    /// </summary>
    [XmlIgnore]
    public bool FoundLocal
    {
      // The count check comes first, because PackagePath indexes the first package.
      get { return (UseCurrentlyInstalledPackage && Installed) || (Packages.Count > 0 && File.Exists(PackagePath)); }
    }

    private string LogFile
    {
      // One log per product next to installer.log, named after the product.
      get { return Path.Combine(Path.GetDirectoryName(Logger.LogFile), Name + ".log"); }
    }

    public List<ProductFeature> GetProductFeatures()
    {
      return Packages.Count > 0 ? Packages[0].Features : new List<ProductFeature>();
    }

    public List<ProductFeature> GetAllProductFeatures()
    {
      // Joins the AllFeatures list of each top-level feature into one list.
      return GetProductFeatures().SelectMany(feature => feature.AllFeatures).ToList();
    }

    public List<PackageRequirement> GetProductRequirements()
    {
      // Packages without a requirement list are skipped.
      return Packages.Where(p => p.Requirements != null).SelectMany(p => p.Requirements).ToList();
    }

    public bool HasChanges()
    {
      // Installing or removing the whole product is a change. Feature differences count only when
      // the product stays or becomes installed.
      bool changed = Installed != ProposedInstalled;
      if (ProposedInstalled)
      {
        foreach (ProductFeature feature in GetProductFeatures())
          changed |= feature.HasChanges();
      }
      return changed;
    }

    public long GetInstallationSizeEstimate()
    {
      // Sums over the top-level features only.
      return GetProductFeatures().Sum(feature => feature.GetInstallationSizeEstimate());
    }

    public string GetUpgradeDisplayString()
    {
      // installedVersion comes from PostInitialize; for example, "Title 1.0 -> 1.1".
      return string.Format("{0} {1} -> {2}", Title, installedVersion, Version);
    }

    public string GetLog()
    {
      return File.Exists(LogFile) ? File.ReadAllText(LogFile) : string.Empty;
    }

    /// <summary>
    /// Reads a value that the installed product registered: its install folder from Windows
    /// Installer, other values from the product's registry key. Once the product is removed, the
    /// values it had are still answered.
    /// </summary>
    public string GetInstalledProductRegistryKey(string valueName)
    {
      string value = null;
      if (!string.IsNullOrEmpty(RegistryKey))
      {
        // OpenSubKey returns null for a missing key and opens read-only; a value that is not a
        // string reads as null.
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKey))
          value = (key == null) ? null : key.GetValue(valueName) as string;
      }
      // Lookup order: the registry key, then Windows Installer for the install folder, then the
      // snapshot.
      if (value == null && valueName == "InstallLocation")
        value = GetProductInfo("InstallLocation");
      // A miss sets value to null, so unknown names return null.
      if (value == null)
        installedValues.TryGetValue(valueName, out value);
      return value;
    }

    private void RememberInstalledValues()
    {
      if (!string.IsNullOrEmpty(RegistryKey))
      {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKey))
        {
          // A missing key adds nothing; values that are not strings are stored as null.
          foreach (string name in (key == null) ? new string[0] : key.GetValueNames())
            installedValues[name] = key.GetValue(name) as string;
        }
      }
      // Written after the registry values, so Windows Installer's folder replaces any
      // InstallLocation value read from the key.
      installedValues["InstallLocation"] = GetProductInfo("InstallLocation");
    }

    /// <summary>
    /// Reads the product's installed state from Windows Installer. With resetProposal, the
    /// proposal to install follows what is installed.
    /// </summary>
    public void PostInitialize(bool resetProposal)
    {
      // A product code is a 38-character braced GUID, plus room for the terminator.
      StringBuilder code = new StringBuilder(39);
      // Takes only the first related product (index 0); with no upgrade id, or no related product
      // installed, ProductCode is null.
      ProductCode = (!string.IsNullOrEmpty(UpgradeId) && MsiInterop.MsiEnumRelatedProducts(UpgradeId, 0, 0, code) == MSIEnumError.Success) ? code.ToString() : null;
      Installed = ProductCode != null;
      // Null when the product is not installed, because GetProductInfo needs ProductCode.
      installedVersion = GetProductInfo("VersionString");
      foreach (ProductFeature feature in GetAllProductFeatures())
      {
        // Only features installed locally count; advertised or run-from-source features read as
        // not installed.
        feature.Installed = Installed && MsiInterop.MsiQueryFeatureState(ProductCode, feature.Id) == InstallState.Local;
        if (resetProposal)
          feature.ProposedInstalled = feature.Installed;
      }
      // RunAction passes false, so proposals made in the UI survive the refresh after an action.
      if (resetProposal)
        ProposedInstalled = Installed;
      if (Installed)
        RememberInstalledValues();
      // An install path already set, for example by the user, is kept.
      if (Installed && InstallationPath == null)
        InstallationPath = GetProductInfo("InstallLocation");

      // A negative result means the manifest's version is newer; an uninstalled product compares
      // as 0, so IsUpgrade stays false.
      int compared = Installed ? Utilities.NormalVersion(installedVersion).CompareTo(Utilities.NormalVersion(Version)) : 0;
      IsUpgrade = compared < 0;
      // Not installed: NeedsInstall if the package is already cached, otherwise NotInstalled.
      // Installed: NeedsUpgrade when older, NewerInstalled when newer, Unknown when equal.
      if (!Installed)
        state = FoundLocal ? ProductState.NeedsInstall : ProductState.NotInstalled;
      else if (compared < 0)
        state = ProductState.NeedsUpgrade;
      else if (compared > 0)
        state = ProductState.NewerInstalled;
      else
        state = ProductState.Unknown;
    }

    /// <summary>
    /// States not listed here, such as Unknown, give an empty string.
    /// </summary>
    public static string StateAsString(ProductState state)
    {
      switch (state)
      {
        case ProductState.NotInstalled: return "Download needed";
        case ProductState.NeedsInstall: return "Ready to install";
        case ProductState.Downloaded: return "Downloaded";
        case ProductState.DownloadError: return "Download failed";
        case ProductState.DownloadWarning: return "Download incomplete";
        case ProductState.NeedsUpgrade: return "Ready to upgrade";
        case ProductState.Conflict: return "Conflict";
        case ProductState.Installed: return "Complete";
        case ProductState.Upgraded: return "Upgraded";
        case ProductState.NewerInstalled: return "Newer version installed";
        case ProductState.Configured: return "Configured";
        case ProductState.Removed: return "Removed";
        case ProductState.PendingReboot: return "Removed, restart needed";
        case ProductState.InstallRequestSuccessRequired: return "Complete, restart needed";
        case ProductState.Error: return "Failed";
        default: return string.Empty;
      }
    }

    /// <summary>
    /// Downloads the package into the product cache, from UrlBase.
    /// </summary>
    public void Download()
    {
      Directory.CreateDirectory(InstallerConfiguration.ProductCachePath);
      // TrimEnd keeps exactly one slash whether or not UrlBase ends with one.
      string url = UrlBase.TrimEnd('/') + "/" + Packages[0].FileName;
      webClient = new WebClient();
      webClient.DownloadProgressChanged += (sender, e) =>
      {
        if (DownloadProductProgressChanged != null)
          DownloadProductProgressChanged(this, e);
      };
      webClient.DownloadFileCompleted += (sender, e) =>
      {
        // Cleared so that CancelActions no longer reaches a finished download.
        webClient = null;
        if (e.Error != null || e.Cancelled)
        {
          // The partial file is deleted so FoundLocal does not take it for a cached package.
          File.Delete(PackagePath);
          // A cancelled download becomes DownloadWarning; a failed one becomes DownloadError.
          state = e.Cancelled ? ProductState.DownloadWarning : ProductState.DownloadError;
          Logger.LogError(string.Format("Download of {0} from {1} failed.", Name, url));
        }
        else
          state = ProductState.Downloaded;
        if (DownloadProductCompleted != null)
          DownloadProductCompleted(this, e);
      };
      webClient.DownloadFileAsync(new Uri(url), PackagePath, url);
    }

    /// <summary>
    /// Installs what is proposed: a new product or an upgrade from its package, added and removed
    /// features of an installed product, or its removal when it is no longer proposed.
    /// </summary>
    public void MakeChanges()
    {
      // Not proposed: an installed product is removed, and an uninstalled one needs nothing.
      if (!ProposedInstalled)
      {
        if (Installed)
          Remove();
        return;
      }
      // Feature changes go to the installed product unless it is an upgrade that should use the
      // new package. An upgrade from the new package, or a product not yet installed, goes to
      // Install.
      if (Installed && !(IsUpgrade && !UseCurrentlyInstalledPackage))
      {
        List<ProductFeature> toAdd = new List<ProductFeature>();
        List<ProductFeature> toRemove = new List<ProductFeature>();
        foreach (ProductFeature feature in GetProductFeatures())
        {
          // A top-level feature whose state differs goes to the matching list; each feature is
          // also handed both lists through ProcessFeatures.
          if (feature.Installed != feature.ProposedInstalled)
            (feature.Installed ? toRemove : toAdd).Add(feature);
          feature.ProcessFeatures(toAdd, toRemove);
        }
        string commandLine = string.Empty;
        // Example: adding A and B and removing C gives "ADDLOCAL=A,B REMOVE=C". With no
        // differences, an empty command line is passed.
        if (toAdd.Count > 0)
          commandLine += "ADDLOCAL=" + string.Join(",", toAdd.Select(f => f.Id)) + " ";
        if (toRemove.Count > 0)
          commandLine += "REMOVE=" + string.Join(",", toRemove.Select(f => f.Id));
        // Targets the installed product code, not the package file.
        RunAction(InstallAction.Changing, ProductCode, commandLine, ProductState.Installed, ProductState.InstallRequestSuccessRequired);
        return;
      }
      Install();
    }

    /// <summary>
    /// Installs the package with the proposed features (all default features when none is
    /// proposed); an installed older version is upgraded.
    /// </summary>
    public void Install()
    {
      // With no proposed feature, the default features are used; if there are none of those
      // either, no ADDLOCAL is passed and the package decides.
      List<ProductFeature> features = GetAllProductFeatures().Where(f => f.ProposedInstalled).ToList();
      if (features.Count == 0)
        features = GetAllProductFeatures().Where(f => f.IncludeInDefault).ToList();
      string commandLine = string.Empty;
      if (features.Count > 0)
        commandLine = "ADDLOCAL=" + string.Join(",", features.Select(f => f.Id));
      // Quoted because folders can contain spaces; the leading space separates it from ADDLOCAL.
      if (!string.IsNullOrEmpty(InstallationPath))
        commandLine += string.Format(" INSTALLDIR=\"{0}\"", InstallationPath);
      ServerProductConfigurationController server = Controller as ServerProductConfigurationController;
      // Only server products add their data folder and service name from the configuration
      // controller.
      if (server != null)
        commandLine += string.Format(" DATADIR=\"{0}\" SERVICENAME=\"{1}\"", server.DataDir, server.ServiceName);
      // Being installed beforehand decides between Upgraded and Installed; a required restart maps
      // to one state in both cases.
      RunAction(InstallAction.Installing, PackagePath, commandLine, Installed ? ProductState.Upgraded : ProductState.Installed, ProductState.InstallRequestSuccessRequired);
    }

    /// <summary>
    /// Upgrades the installed product in place with the first of its packages.
    /// </summary>
    public void Update()
    {
      Install();
    }

    public void Remove()
    {
      // When the product is not installed, ProductCode is null and RunAction reports
      // UnknownProduct without calling Windows Installer.
      RunAction(InstallAction.Removing, ProductCode, string.Empty, ProductState.Removed, ProductState.PendingReboot);
    }

    public void CancelActions()
    {
      // Read on the worker thread through the Updated handler; it takes effect at the next Windows
      // Installer message.
      cancelled = true;
      if (webClient != null)
        webClient.CancelAsync();
    }

    private string GetProductInfo(string property)
    {
      if (ProductCode == null)
        return null;
      // Values longer than 512 characters fail and read as null.
      uint length = 512;
      StringBuilder value = new StringBuilder((int)length);
      return MsiInterop.MsiGetProductInfo(ProductCode, property, value, ref length) == MSIEnumError.Success ? value.ToString() : null;
    }

    /// <summary>
    /// Runs one Windows Installer action on a worker thread. Progress and completion are raised on
    /// the thread that called, through its synchronization context.
    /// </summary>
    private void RunAction(InstallAction action, string target, string commandLine, ProductState success, ProductState successReboot)
    {
      // Captures the caller's synchronization context, so this must be called on the UI thread for
      // the events to arrive there.
      AsyncOperation operation = AsyncOperationManager.CreateOperation(null);
      cancelled = false;
      installer = new ChainedInstaller();
      installer.LogFile = LogFile;
      PackageParameters package = new PackageParameters(target, action);
      package.CommandLine = commandLine;
      installer.AddPackage(package);
      // Runs on the worker thread during the installation.
      installer.Updated += (sender, e) =>
      {
        e.Cancel = cancelled;
        // End of installation is reported by the completion event instead.
        if (e.Action == ChainedInstallerAction.EndInstallation)
          return;
        ProductMSIActionProgressEventArgs args = new ProductMSIActionProgressEventArgs(e.ProgressPosition, null);
        args.Message = e.Message;
        // Updates with no text are the progress-only ones.
        args.Verbose = e.Message == null;
        operation.Post(o => OnProgress(args), null);
      };
      Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
      ThreadPool.QueueUserWorkItem(o =>
      {
        // The single package's result is element 0; a null target skips Windows Installer.
        MSIEnumError result = target == null ? MSIEnumError.UnknownProduct : installer.Install()[0];
        Exception error = null;
        // Success and reboot-required set the requested states. InstallUserExit leaves the state
        // unchanged and raises no error. Every other code sets Error.
        if (result == MSIEnumError.Success || result == MSIEnumError.SuccessRebootRequired)
          state = (result == MSIEnumError.Success) ? success : successReboot;
        else if (result != MSIEnumError.InstallUserExit)
        {
          state = ProductState.Error;
          error = new Exception(string.Format("Windows Installer returned error {0} ({1}).", (uint)result, result));
        }
        // PostInitialize(false) recomputes state from Windows Installer, so the state just reached
        // is saved and restored around it.
        ProductState reached = state;
        PostInitialize(false);
        state = reached;
        // Cancelled is true exactly when Windows Installer returned InstallUserExit.
        ProductMSIActionCompletedEventArgs args = new ProductMSIActionCompletedEventArgs(error, result == MSIEnumError.InstallUserExit, null);
        args.ExitCode = (int)result;
        // Ends the operation after posting completion; no progress can be posted after this.
        operation.PostOperationCompleted(x => OnCompleted(args), null);
      });
    }

    private void OnProgress(ProductMSIActionProgressEventArgs args)
    {
      if (ProductMSIActionProgressChanged != null)
        ProductMSIActionProgressChanged(this, args);
    }

    private void OnCompleted(ProductMSIActionCompletedEventArgs args)
    {
      if (ProductMSIActionCompleted != null)
        ProductMSIActionCompleted(this, args);
    }
  }
}
