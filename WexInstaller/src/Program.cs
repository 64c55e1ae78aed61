/*
 * Starts the installer: shows the wait form, starts directory-services setup on a background
 * worker, loads configuration and network settings, reads an optional command-line argument, loads
 * the product manifest and then runs MainForm. The first argument either asks for an update check
 * or names a catalog. A named catalog becomes InstallerConfiguration.ActiveCatalog and sets
 * MSILaunched. When ProductManager reports products that need conversion, ConvertProducts may
 * switch the catalog between license types, reloads the manifest and decides whether MainForm
 * opens. Configuration is saved after the form closes; an exception from that stage goes to the
 * Windows event log instead.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller
{
  public class Program
  {
    public static WaitForm waitForm = null;
    /// <summary>
    /// Holds the worker started by LoadDirectoryServiceWrapperExternals in a static field, so it
    /// stays referenced while DirectoryServicesWrapper.Init runs.
    /// </summary>
    static BackgroundWorker backgroundWorker;

    /// <summary>
    /// Writes a separator, the message and, if present, the stack trace, then recurses into
    /// InnerException. Each nested exception follows its outer one, and the chain ends at the first
    /// null InnerException.
    /// </summary>
    private static string FormatException(Exception ex)
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append("------------------");
      sb.AppendFormat("Exception: {0}{1}{1}", ex.Message, Environment.NewLine);
      if (ex.StackTrace != null)
      {
        sb.AppendLine("Stack Trace");
        sb.AppendFormat("{0}{1}{1}", ex.StackTrace, Environment.NewLine);
      }

      if (ex.InnerException != null)
      {
        sb.AppendLine(FormatException(ex.InnerException));
      }

      return sb.ToString();
    }

    /// <summary>
    /// Windows Forms expects its UI thread to be a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      WaitForm.ShowIt();

      // Returns at once, so DirectoryServicesWrapper.Init runs on a pool thread while
      // configuration and the manifest load below.
      LoadDirectoryServiceWrapperExternals();

      Logger.LogInformation("Installer starting up.");
      InstallerConfiguration.Load();

      NetworkUtilities.InitiateNetworkConfiguration();

      bool checkForUpdates = false;
      string[] args = Environment.GetCommandLineArgs();
      // GetCommandLineArgs puts the executable path in args[0], so args[1] is the first user
      // argument. "checkforupdates" only sets checkForUpdates, while any other value, including an
      // empty string, becomes the active catalog.
      if (args.Length > 1)
      {
        checkForUpdates = !string.IsNullOrEmpty(args[1]) && (args[1] == "checkforupdates");
        if (!checkForUpdates)
        {
          Logger.LogInformation(string.Format("Using default catalog from command line {0}.", args[1]));
          InstallerConfiguration.ActiveCatalog = args[1];
          InstallerConfiguration.MSILaunched = true;
        }
      }

      Logger.LogInformation("Loading product manifest");
      // On failure the process exits with -1, so nothing below runs, including the configuration
      // save.
      if (!ProductManager.Load(true))
      {
        Logger.LogError("Product manifest loading failed. Exiting now.");
        Environment.Exit(-1);
      }

      try
      {
        bool allowToRun = true;
        if (ProductManager.ProductsNeedConversion.Count > 0)
        {
          allowToRun = ConvertProducts();
        }

        // Application.Run blocks until MainForm closes. When conversion was declined or impossible
        // the form never opens, but the save steps below still run.
        if (allowToRun)
          Application.Run(new MainForm(checkForUpdates));

        // Commercial is copied from the catalog that was finally loaded, because ConvertProducts
        // may have switched it.
        InstallerConfiguration.Commercial = ProductManager.ActiveCatalog.Commercial;
        InstallerConfiguration.Save();
        InstallerInfo.SaveAndSend(true);
      }
      catch (Exception ex)
      {
        string source = "MySQLInstaller.ExceptionLog";
        // Creates the event source under the Application log the first time it is missing, before
        // any entry is written.
        if (!EventLog.SourceExists(source))
          EventLog.CreateEventSource(source, "Application");

        EventLog log = new EventLog();
        log.Source = source;
        string error = string.Format("{0}======== Unhandled exception ========{0}", Environment.NewLine);
        error += FormatException(ex);
        error += string.Format("{0}======== End Unhandled exception ========{0}", Environment.NewLine);
        log.WriteEntry(error, EventLogEntryType.Error);
      }
      Logger.LogInformation("Installer exit");
    }

    private static void LoadDirectoryServiceWrapperExternals()
    {
      backgroundWorker = new BackgroundWorker();
      backgroundWorker.DoWork += (sender, e) =>
                                 DirectoryServicesWrapper.Init();
      backgroundWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Returns whether MainForm may start, and ends in every path by clearing MSILaunched and
    /// reloading the manifest. Answering No, or answering Yes while some conversion targets are not
    /// found locally, switches to the other license catalog and returns false. Only a Yes with
    /// every target present opens ConvertForm and returns true.
    /// </summary>
    static bool ConvertProducts()
    {
      bool goAheadLaunch = true;
      string caption = string.Empty;

      // The prompt's two format arguments are the current license text first and the other one
      // second, so the arguments swap with Commercial.
      if (InstallerConfiguration.Commercial)
      {
        caption = string.Format(Properties.Resources.ConvertProductsPrompt, Properties.Resources.CommercialLicenseText, Properties.Resources.GPLLicenseText);
      }
      else
      {
        caption = string.Format(Properties.Resources.ConvertProductsPrompt, Properties.Resources.GPLLicenseText, Properties.Resources.CommercialLicenseText);
      }

      DialogResult answer = MessageBox.Show(caption, Properties.Resources.ConvertProductsPromptTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (answer == DialogResult.No)
      {
        // The switch toggles the "-commercial" suffix. For example, "foo-commercial" becomes
        // "foo", and "foo" becomes "foo-commercial".
        if (InstallerConfiguration.Commercial)
          InstallerConfiguration.ActiveCatalog = InstallerConfiguration.ActiveCatalog.Replace("-commercial", string.Empty);
        else
          InstallerConfiguration.ActiveCatalog += "-commercial";
        InstallerConfiguration.Commercial = !InstallerConfiguration.Commercial;
        MessageBox.Show(Properties.Resources.ConvertProductsCancelled, Properties.Resources.ConvertProductsCancelledTitle, MessageBoxButtons.OK);
        goAheadLaunch = false;
      }
      else
      {
        List<Tuple<Product, Product>> actualProductsToConvert = ProductManager.ProductsNeedConversion
                                                                      .FindAll(tuple => tuple.Item2.FoundLocal);
        // Equal counts mean every pair's Item2 has FoundLocal set, so ConvertForm can run.
        if (actualProductsToConvert.Count == ProductManager.ProductsNeedConversion.Count)
        {
          ConvertForm convertForm = new ConvertForm();
          convertForm.ShowDialog();
        }
        else
        {
          string product = string.Empty;
          // The prompt names the first server product in the conversion list, or failing that the
          // first catalog product whose ReferencedProduct is a server product.
          Tuple<Product, Product> serverProduct = ProductManager.ProductsNeedConversion.Find(
                  tuple => tuple.Item1.IsServerProduct);
          if (serverProduct != null)
          {
            product = serverProduct.Item1.TitleWithVersion;
          }
          else
          {
            product = ProductManager.ActiveCatalog.Products.Find(
              p => p.ReferencedProduct.IsServerProduct).ReferencedProduct.TitleWithVersion;
          }

          if (InstallerConfiguration.Commercial)
          {
            caption = string.Format(Properties.Resources.ConvertProductsMissingPrompt, Properties.Resources.GPLLicenseText,
              Properties.Resources.CommercialLicenseText,
              Properties.Resources.ConvertProductsMissingCommercialURL,
              product);
            InstallerConfiguration.ActiveCatalog = InstallerConfiguration.ActiveCatalog.Replace("-commercial", string.Empty);
          }
          else
          {
            caption = string.Format(Properties.Resources.ConvertProductsMissingPrompt, Properties.Resources.CommercialLicenseText, Properties.Resources.GPLLicenseText,
              Properties.Resources.ConvertProductsMissingPublicURL, product);
            InstallerConfiguration.ActiveCatalog += "-commercial";
          }
          InstallerConfiguration.Commercial = !InstallerConfiguration.Commercial;
          MessageBox.Show(caption, Properties.Resources.ConvertProductsMissingPromptTitle, MessageBoxButtons.OK);
          goAheadLaunch = false;
        }
      }

      InstallerConfiguration.MSILaunched = false;
      Logger.LogInformation("Loading product manifest");
      // The reload makes ProductManager reflect the catalog that may have just been switched. A
      // failure here also exits with -1.
      if (!ProductManager.Load(true))
      {
        Logger.LogError("Product manifest loading failed. Exiting now.");
        Environment.Exit(-1);
      }

      return goAheadLaunch;
    }
  }
}
