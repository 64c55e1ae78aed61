using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
  public class UpdateURL
  {
    [XmlText]
    public string URL { get; set; }
  }

  /// <summary>
  /// The installer's settings, kept in installer_config.xml in its home folder. The home folder is
  /// the common application data folder, or the folder that WEXINSTALLER_HOME names.
  /// </summary>
  public static class InstallerConfiguration
  {
    /// <summary>
    /// The persisted part of the settings.
    /// </summary>
    public class Settings
    {
      public string ActiveCatalog;
      public bool Commercial;
      public int LocationX;
      public int LocationY;
      public bool DisplayLicenseAgreement = true;
      public string ProductCode;
      public int UpdateTimeoutMilliseconds = 30000;
      public string SupportLoginURL = "https://updates.vendor.example/Orion/Services/download";
      [XmlElement("UpdateURL")]
      public List<UpdateURL> UpdateURLs = new List<UpdateURL>();
    }

    private static Settings settings = new Settings();

    public static string HomeDir
    {
      get
      {
        string home = Environment.GetEnvironmentVariable("WEXINSTALLER_HOME");
        if (string.IsNullOrEmpty(home))
          home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WexInstaller");
        return home;
      }
    }

    public static string ConfigFile { get { return Path.Combine(HomeDir, "installer_config.xml"); } }
    public static string ProductsManifest { get { return Path.Combine(HomeDir, "products.xml"); } }
    public static string TempManifest { get { return Path.Combine(HomeDir, "products_new.xml"); } }
    public static string TempProductsManifest { get { return Path.Combine(HomeDir, "products_temp.xml"); } }
    public static string ProductCachePath { get { return Path.Combine(HomeDir, "Product Cache") + Path.DirectorySeparatorChar; } }

    public static string ActiveCatalog { get { return settings.ActiveCatalog; } set { settings.ActiveCatalog = value; } }
    public static bool Commercial { get { return settings.Commercial; } set { settings.Commercial = value; } }
    public static bool DisplayLicenseAgreement { get { return settings.DisplayLicenseAgreement; } }
    public static string ProductCode { get { return settings.ProductCode; } }
    public static List<UpdateURL> UpdateURLs { get { return settings.UpdateURLs; } }
    public static string SupportLoginURL { get { return settings.SupportLoginURL; } }
    public static int UpdateTimeoutMilliseconds { get { return settings.UpdateTimeoutMilliseconds; } set { settings.UpdateTimeoutMilliseconds = value; } }

    public static Point Location
    {
      get { return new Point(settings.LocationX, settings.LocationY); }
      set { settings.LocationX = value.X; settings.LocationY = value.Y; }
    }

    /// <summary>
    /// True when no settings were saved on this machine before.
    /// </summary>
    public static bool IsDefault { get; private set; }

    public static bool MSILaunched { get; set; }

    /// <summary>
    /// A catalog id was given at start, as the installer's own package does.
    /// </summary>
    public static bool CatalogWasSpecified { get { return MSILaunched; } }

    /// <summary>
    /// Set only by a support login that succeeded in this run; never read from the settings.
    /// </summary>
    public static bool CommercialPass { get; set; }

    public static void Load()
    {
      Directory.CreateDirectory(HomeDir);
      Directory.CreateDirectory(ProductCachePath);
      IsDefault = !File.Exists(ConfigFile);
      settings = new Settings();
      if (!IsDefault)
      {
        try
        {
          using (StreamReader reader = new StreamReader(ConfigFile))
            settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(reader);
        }
        catch (InvalidOperationException ex)
        {
          Logger.LogException(ex);
        }
      }
      if (settings.UpdateURLs.Count == 0)
        settings.UpdateURLs.Add(new UpdateURL { URL = "https://updates.vendor.example/installer/products.xml" });

      // The manifest that ships with the program is the starting point on a first start.
      string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "products.xml");
      if (!File.Exists(ProductsManifest) && File.Exists(shipped))
        File.Copy(shipped, ProductsManifest);
    }

    public static void Save()
    {
      Directory.CreateDirectory(HomeDir);
      using (StreamWriter writer = new StreamWriter(ConfigFile))
        new XmlSerializer(typeof(Settings)).Serialize(writer, settings);
    }
  }
}
