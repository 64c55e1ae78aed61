using System;
using System.IO;

namespace WexInstaller.Core
{
  /// <summary>
  /// Configures a server: its data folder, its service name and the option file in the data
  /// folder.
  /// </summary>
  public class ServerProductConfigurationController : ProductConfigurationController
  {
    public ServerProductConfigurationController(Product product)
      : base(product)
    {
    }

    public string DataDir { get; set; }
    public string ServiceName { get; set; }

    public string OptionFile
    {
      get { return Path.Combine(DataDir, "my.ini"); }
    }

    /// <summary>
    /// Takes the data folder and service name of the installed server, or their defaults. A server
    /// whose option file exists needs no configuration.
    /// </summary>
    public override void Initialize(bool reinitialize)
    {
      DataDir = Product.GetInstalledProductRegistryKey("DataLocation")
        ?? DataDir ?? Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Product.Title), "Data");
      ServiceName = Product.GetInstalledProductRegistryKey("ServiceName") ?? ServiceName ?? Product.Name.Replace("-", string.Empty).ToUpperInvariant();
      CurrentState = File.Exists(OptionFile) ? ConfigState.ConfigurationUnnecessary : ConfigState.Uninitialized;
    }

    protected override void ConfigureProduct()
    {
      ReportProgress(ConfigurationEventType.Info, 10, string.Format("Creating the data folder {0}.", DataDir));
      Directory.CreateDirectory(DataDir);
      ReportProgress(ConfigurationEventType.Info, 50, string.Format("Writing the option file {0}.", OptionFile));
      File.WriteAllText(OptionFile, string.Format("[server]{0}datadir={1}{0}service-name={2}{0}", Environment.NewLine, DataDir, ServiceName));
      ReportProgress(ConfigurationEventType.Info, 100, string.Format("Server {0} configured as service {1}.", Product.TitleWithVersion, ServiceName));
    }
  }
}
