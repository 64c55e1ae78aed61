/*
 * Implements a wizard panel that finds the prerequisites of every product being upgraded or
 * changed, shows them in a list, and installs the missing ones one after another. Activate calls
 * DoRequirementsChecks, which rebuilds the list. PrepareNextTask then picks the first unmet row
 * and sets currentStep, which tells Next what the button does. A run goes from RunNextInstallation
 * to DownloadPackage (async WebClient), then InstallPackage (BackgroundWorker running
 * DoInstallation), then CurrentInstallationCompleted, and loops back until no open row is left.
 * Each row's ImageIndex doubles as its state, and currentIndex marks the row being worked on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WexInstaller.Properties;
using WexInstaller.Core;
using System.Net;
using Action = System.Action;

namespace WexInstaller
{
  public class CheckRequirements : InstallerPanel
  {
    /// <summary>
    /// Selects what Next does. Recheck rescans, RunExternalInstaller starts the install loop,
    /// Remove drops the product of the current row, and Continue hands over to the base wizard
    /// step.
    /// </summary>
    enum ReqCheckStep
    {
      RunExternalInstaller,
      Recheck,
      Remove,
      Continue
    }      

    /// <summary>
    /// Set once no open row remains, or after an error. Back only asks for confirmation while
    /// started is true and this is false.
    /// </summary>
    private bool finished;
    private bool started;
    /// <summary>
    /// When true, clicking the task label opens the official link of the row that failed.
    /// </summary>
    private bool gotError;
    /// <summary>
    /// Row being worked on. DoRequirementsChecks sets it to -1, PrepareNextTask sets it to an open
    /// row, or to Items.Count as an "all done" sentinel.
    /// </summary>
    private int currentIndex = -100;
    private ReqCheckStep currentStep;
    /// <summary>
    /// A single client is reused for every download, so its completion and progress handlers are
    /// attached only once, here.
    /// </summary>
    private WebClient webClient;
    /// <summary>
    /// Created anew for each installation and disposed and nulled when it completes, which is why
    /// every user checks it for null.
    /// </summary>
    private BackgroundWorker backgroundWorker;

    private IContainer components;
    private ImageList images;
    private ListViewWex requirementsList;
    private ColumnHeader requirementHeader;
    private ColumnHeader forProductHeader;
    private Panel taskPanel;
    private Label taskLabel;
    private GroupBox taskBox;
    private ColumnHeader successColumn;
    private ColumnHeader statusHeader;

    public CheckRequirements()
    {
      InitializeComponent();
      Caption = "Check Requirements";


      nextOk = true;

      webClient = new WebClient();
      webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadComplete);
      webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgress);

      // The order of these images fixes the state codes used on rows: 0 open, 1 current, 2 done, 3
      // error.
      images.Images.Add(Resources.ActionOpen);
      images.Images.Add(Resources.ActionCurrent);
      images.Images.Add(Resources.ActionDone);
      images.Images.Add(Resources.ActionError);
    }

    /// <summary>
    /// Resets the run flags every time the panel is shown, so a return visit starts from a fresh
    /// scan.
    /// </summary>
    public override void Activate()
    {
      started = false;
      finished = false;
      gotError = false;
      nextOk = true;

      DoRequirementsChecks();

      base.Activate();
    }

    #region Requirements Calls
    /// <summary>
    /// Rebuilds the list from scratch. Met requirements are inserted at index 0 and missing ones
    /// are appended, so every open row sits below every met row. PrepareNextTask scans top-down and
    /// therefore reaches missing requirements in discovery order.
    /// </summary>
    private void DoRequirementsChecks()
    {

      bool hasRequirements = false;

      requirementsList.Items.Clear();
      currentIndex = -1;

      foreach (Product product in ProductManager.Products)
      {
        // Only products proposed for install as upgrades, or products with pending changes,
        // contribute requirements.
        if ((product.ProposedInstalled && (product.IsUpgrade)) || product.HasChanges())
        {
          foreach (Package package in product.Packages)
          {
            if (package.Requirements != null)
            {
              foreach (PackageRequirement requirement in package.Requirements)
              {
                bool requirementMissing = false;

                ///////////////////////////////////////////
                // Add any additional requirement checks //
                // after the comment in each section.    //
                ///////////////////////////////////////////
                bool hadRequirements = hasRequirements;
                // Set before the type is known. The else branch puts back the earlier value, so an
                // unknown type alone does not count as a requirement.
                hasRequirements = true;

                if (requirement.Type == RequirementType.DotNetFramework40Client)
                {
                  // A full .NET 4 installation also satisfies the client-profile requirement, so
                  // the full version is checked only when the client check fails.
                  requirementMissing = Utilities.GetDotNet4ClientVersion().Major < 4;
                  if (requirementMissing)
                  {
                    requirementMissing = Utilities.GetDotNet4FullVersion().Major < 4;
                  }
                }
                else if (requirement.Type == RequirementType.DotNetFramework40Full)
                {
                  requirementMissing = Utilities.GetDotNet4FullVersion().Major < 4;
                }
                else if (requirement.Type == RequirementType.VCRuntime100)
                {
                  requirementMissing = !Utilities.IsVCRuntimeInstalled(10, package.Architecture);
                }
                else if (requirement.Type == RequirementType.VSTOv4)
                {
                  requirementMissing = !Utilities.IsVSTOv4Installed();
                  if (MySQL.Utilities.SysUtils.Win32.Is64BitOS())
                  {
                    // This changes the requirement object itself, so the switched location
                    // persists across rescans. Later calls find no "_x86" left and change nothing.
                    requirement.Location = requirement.Location.Replace("_x86", "_x64");
                  }
                }
                else if (requirement.Type == RequirementType.MinExcel2007)
                {
                  requirementMissing = Utilities.IsExcelInstalled() < Utilities.ExcelVersions.Office2007;
                }
                else if (requirement.Type == RequirementType.Python27)
                {
                  requirementMissing = !Utilities.IsPythonInstalled("2.7");
                }
                else if (requirement.Type == RequirementType.Python32)
                {
                  requirementMissing = !Utilities.IsPythonInstalled("3.2");
                }
                else if (requirement.Type == RequirementType.Python33)
                {
                  requirementMissing = !Utilities.IsPythonInstalled("3.3");
                }
                else if (requirement.Type == RequirementType.VisualStudio_9_10_11)
                {
                  requirementMissing = !Utilities.IsVisualStudioInstalled();
                }
                else
                {
                  // The unknown requirement is still listed below, but as met, because
                  // requirementMissing stays false.
                  hasRequirements = hadRequirements;
                  Logger.LogError(string.Format("Invalid package requirement specified:\n\tProduct: {0}, Requirement: {1}", product.TitleWithVersionAndArchitecture, requirement.Description));
                }

                ListViewItem entry = new ListViewItem("");
                entry.SubItems.Add(requirement.Description);
                // Cache path for the download: the last path segment of Location joined to the
                // product cache folder. For example, a location ending in setup.exe maps to
                // <cache>\setup.exe.
                string fileName = System.IO.Path.Combine(InstallerConfiguration.ProductCachePath, System.IO.Path.GetFileName(requirement.Location));
                entry.Tag = new RequirementEntry(requirement, product, fileName);
                entry.SubItems.Add(product.TitleWithVersion);
                if (requirementMissing)
                {
                  entry.ImageIndex = 0;
                  requirementsList.Items.Add(entry);
                }
                else
                {
                  entry.ImageIndex = 2;
                  requirementsList.Items.Insert(0, entry);
                }
              }
            }
          }
        }
      }

      taskLabel.Text = "";
      requirementsList.ShowProgressBar = false;
      requirementsList.ProgressBar.Value = 0;
      // Column 3 is the Status column, where the download progress bar is drawn.
      requirementsList.ProgressBarCol = 3;

      if (hasRequirements)
      {
        SubCaption = Resources.RequirementCheckWithRequirements;
        taskPanel.Visible = true;
        taskLabel.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
        requirementsList.Focus();

        // Selects the first open row without marking it current, so it can still be picked up when
        // Next is pressed.
        PrepareNextTask(false);
      }
      else
      {
        SubCaption = Resources.RequirementCheckNoRequirements;

        taskPanel.Visible = false;
        NextButton.Text = Resources.NextButtonDefaultText;
        NextButton.Focus();
        // With nothing to satisfy, Next passes straight through to base.Next.
        currentStep = ReqCheckStep.Continue;
      }
      SignalChange();
    }

    /// <summary>
    /// Finds the first row still in the open state (image 0) and sets up the task text, button text
    /// and step for it. With markTask set, the row is flagged current (1) so later scans skip it.
    /// If no open row is found, finished is set and currentIndex takes the Items.Count sentinel.
    /// </summary>
    private void PrepareNextTask(bool markTask)
    {
      foreach (ListViewItem item in requirementsList.Items)
      {
        if (item.ImageIndex == 0)
        {
          // If the location is blank, we can't download it
          if (String.IsNullOrEmpty((item.Tag as RequirementEntry).Requirement.Location))
          {
            // With no download location the user must install the requirement by hand, so Next
            // offers to remove the product instead.
            currentStep = ReqCheckStep.Remove;
            taskLabel.Text = String.Format(Resources.RequirementsCheckManualTaskText, item.SubItems[2].Text, item.SubItems[1].Text);
          }
          else
          {
            currentStep = ReqCheckStep.RunExternalInstaller;
            taskLabel.Text = string.Format(Resources.RequirementsCheckCurrentTaskText, item.SubItems[1].Text);
          }
          NextButton.Text = Resources.NextButtonExecuteText;
          currentIndex = item.Index;
          finished = false;

          if (markTask)
          {
            item.ImageIndex = 1;
          }
          return;
        }
      }

      finished = true;
      currentIndex = requirementsList.Items.Count;

      taskLabel.Text = Resources.RequirementsCheckAllMetText;
      NextButton.Text = Resources.NextButtonDefaultText;

      currentStep = ReqCheckStep.Continue;
    }

    /// <summary>
    /// Returns false for the panel's own steps so the wizard stays on this page. Only Continue (or
    /// any other value) reaches base.Next.
    /// </summary>
    public override bool Next()
    {
      switch (currentStep)
      {
        case ReqCheckStep.Recheck:
          DoRequirementsChecks();
          return false;
        case ReqCheckStep.RunExternalInstaller:
          // Next is disabled while downloads and installs run.
          nextOk = false;
          SignalChange();

          // BeginInvoke runs the work after this handler returns. The queued PrepareNextTask then
          // sets currentStep again, replacing the Recheck value set below.
          Action nextInstallation = new Action(() => { RunNextInstallation(); });
          BeginInvoke(nextInstallation);

          currentStep = ReqCheckStep.Recheck;
          NextButton.Text = Resources.RequirementsCheckRecheckButtonText;
          return false;
        case ReqCheckStep.Remove:
          Action removeProduct = new Action(() => { RemoveProductFromInstallList(); }); 
          BeginInvoke(removeProduct);

          return false;
      }
      return base.Next();
    }

    /// <summary>
    /// While a run is active, asks before leaving. The warning text depends on whether a download
    /// is still in progress. Answering No keeps the user on this page.
    /// </summary>
    public override bool Back()
    {
      lock (this)
      {
        if (started && !finished)
        {
          string warningText;
          if (webClient.IsBusy)
          {
            warningText = Resources.ConfirmStopDownloadsAndGoBack;
          }
          else
          {
            warningText = Resources.ConfirmStopInstallationAndGoBack;
          }
          DialogResult answer = MessageBox.Show(warningText, Resources.ConfirmCancellationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

          if (answer == DialogResult.Yes)
          {
            Cancel();
            NextButton.Text = Resources.NextButtonDefaultText;
          }
          else return false;
        }
      }
      return base.Back();
    }

    /// <summary>
    /// Stops whichever async operation is active, the download or the installer worker, and
    /// disables Next.
    /// </summary>
    public override bool Cancel()
    {
      Logger.LogInformation("Prerequisites installation canceled.");
      lock (this)
      {
        if (webClient.IsBusy)
        {
          webClient.CancelAsync();
        }
        if (backgroundWorker != null && backgroundWorker.WorkerSupportsCancellation)
        {
          backgroundWorker.CancelAsync();
        }
      }
      nextOk = false;
      return base.Cancel();
    }

    /// <summary>
    /// Works on the row chosen by PrepareNextTask. It clears the proposed-install flag of the
    /// product and of every feature in its packages, then rescans so the list reflects the new
    /// selection.
    /// </summary>
    private void RemoveProductFromInstallList()
    {
      ListViewItem entry = requirementsList.Items[currentIndex];
      RequirementEntry requirementEntry = entry.Tag as RequirementEntry;
      Product product = requirementEntry.Product;
      product.ProposedInstalled = false;
      foreach (Package package in product.Packages)
      {
        foreach (ProductFeature feature in package.Features)
        {
          feature.ProposedInstalled = false;
        }
      }
      requirementsList.Items.Remove(entry);
      DoRequirementsChecks();
    }

    /// <summary>
    /// Flags the next open row as current. The Items.Count sentinel means every row has been
    /// handled. A manual-install row only re-enables Next so the user can choose removal. Any other
    /// row is downloaded.
    /// </summary>
    private void RunNextInstallation()
    {
      started = true;
      PrepareNextTask(true);
      if (currentIndex >= requirementsList.Items.Count)
      {
        InstallationDone();
        return;
      }

      if (currentStep == ReqCheckStep.Remove)
      {
        nextOk = true;
        SignalChange();
        return;
      }

      DownloadPackage();
    }

    private void DownloadPackage()
    {
      RequirementEntry entry = requirementsList.Items[currentIndex].Tag as RequirementEntry;

      // A cached file is reused only when its length equals the expected Size. A partial file, for
      // example 0 bytes against an expected 5,000,000, is downloaded again.
      bool needsDownload = !File.Exists(entry.LocalFileName);
      if (!needsDownload)
      {
        FileInfo fileInfo = new FileInfo(entry.LocalFileName);
        needsDownload = fileInfo.Length != entry.Requirement.Size;
      }

      if (!needsDownload)
      {
        Logger.LogInformation(string.Format("No download necessary. Prerequisit {0} exists already on disk.", entry.Requirement.Description));
        Action installAction = new Action(() => { InstallPackage(); });
        BeginInvoke(installAction);
        return;
      }

      taskLabel.Text = String.Format(Resources.RequirementCheckDownloadingFile, entry.Requirement.Description);
      requirementsList.ProgressBar.Value = 0;
      requirementsList.ProgressBar.Minimum = 0;
      // Places the progress bar on the current row, in the Status column set up by
      // DoRequirementsChecks.
      requirementsList.ProgressBarRow = currentIndex;
      requirementsList.ShowProgressBar = true;

      try
      {
        Uri fileUrl = new Uri(entry.Requirement.Location);
        Logger.LogInformation(string.Format("Attempting to download prerequisit {0} from {1}.", entry.Requirement.Description, entry.Requirement.Location));
        webClient.DownloadFileAsync(fileUrl, entry.LocalFileName, entry);
      }
      catch (Exception exception)
      {
        // A bad location or a failed start is logged. Next is re-enabled and the list is rebuilt,
        // which also resets the current-row marker.
        Logger.LogError(exception.Message);
        nextOk = true;
        DoRequirementsChecks();
      }
    }

    void DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
      // A server that sends no length reports a total of -1.
      if (e.TotalBytesToReceive > 0)
      {
        requirementsList.ProgressBar.Maximum = (int)e.TotalBytesToReceive;
        requirementsList.ProgressBar.Value = (int)e.BytesReceived;
      }
      // Repaints at once so the bar moves while events keep arriving.
      Update();
    }

    void DownloadComplete(object sender, AsyncCompletedEventArgs e)
    {
      // Hides the bar on every outcome. A cancelled download just stops here, because Cancel
      // already disabled Next.
      requirementsList.ShowProgressBar = false;
      if (e.Cancelled)
      {
        Logger.LogInformation("Download was canceled.");
        return;
      }
      else if (e.Error != null)
      {
        string message = String.Format("Error during download encountered:\n\t{0}", e.Error.Message);
        if (e.Error.InnerException != null)
        {
          message += string.Format("\n\t--> {0}", e.Error.InnerException);
        }
        Logger.LogError(message);

        // A download error ends the run in the error state, so no further rows are attempted.
        Action error = new Action(() => { InstallationDoneWithError(); });
        BeginInvoke(error);
        return;
      }

      Action install = new Action(() => { InstallPackage(); });
      BeginInvoke(install);
    }


    /// <summary>
    /// Runs the installer off the UI thread, passing the cached file path as the worker argument.
    /// </summary>
    private void InstallPackage()
    {
      RequirementEntry entry = requirementsList.Items[currentIndex].Tag as RequirementEntry;
      taskLabel.Text = Resources.RequirementCheckInstalling;

      backgroundWorker = new BackgroundWorker();
      backgroundWorker.WorkerReportsProgress = true;
      backgroundWorker.WorkerSupportsCancellation = true;

      backgroundWorker.DoWork += new DoWorkEventHandler(DoInstallation);
      backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CurrentInstallationCompleted);
      backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(CurrentInstallationProgress);

      backgroundWorker.RunWorkerAsync(entry.LocalFileName);
    }

    /// <summary>
    /// Runs on the worker thread. An .msi file goes through a ChainedInstaller holding just this
    /// one package, so errors[0] is its result. Any other file is run through ExternalInstaller
    /// with "/norestart", and its Run result is later cast to an HRESULT.
    /// </summary>
    private void DoInstallation(object sender, DoWorkEventArgs e)
    {
      PackageParameters package = new PackageParameters(e.Argument as string, InstallAction.Installing);
      if (System.IO.Path.GetExtension(package.Path).Equals(".msi", StringComparison.InvariantCultureIgnoreCase))
      {
        ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();
        args.Action = ChainedInstallerAction.InstallingTo;
        // Status updates are raised by hand before and after the MSI install so the label shows
        // the start and end stages.
        ChainedInstallerUpdated(this, args);
        ChainedInstaller installer = new ChainedInstaller();
        installer.AddPackage(package);
        installer.Updated += new ChainedInstallerUpdateEventHandler(ChainedInstallerUpdated);
        MSIEnumError[] errors = installer.Install();

        e.Result = errors[0];

        args = new ChainedInstallerEventArgs();
        args.Action = ChainedInstallerAction.FinishingInstall;
        ChainedInstallerUpdated(this, args);
      }
      else
      {
        using (ExternalInstaller installer = new ExternalInstaller(e.Argument as string, "/norestart"))
        {
          installer.Updated += new ChainedInstallerUpdateEventHandler(ChainedInstallerUpdated);
          e.Result = installer.Run();
        }
      }
    }

    /// <summary>
    /// Forwards installer status to the UI thread via ReportProgress. The percentage is always 0;
    /// only the event args carry information.
    /// </summary>
    private void ChainedInstallerUpdated(object sender, ChainedInstallerEventArgs e)
    {
      if (backgroundWorker != null)
      {
        backgroundWorker.ReportProgress(0, e);
      }
    }

    /// <summary>
    /// Maps the outcome to an HRESULT. A worker exception gives E_FAIL. A non-MSI result is cast
    /// directly. MSI Success or SuccessRebootRequired gives S_OK, for example a reboot-required
    /// result still marks the row done, and any other MSI code gives E_FAIL.
    /// </summary>
    private void CurrentInstallationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      lock (this)
      {
        backgroundWorker.Dispose();
        backgroundWorker = null;

        ListViewItem entry = requirementsList.Items[currentIndex];
        MySQL.Utilities.SysUtils.Win32.HRESULT result = (e.Error != null) ? MySQL.Utilities.SysUtils.Win32.HRESULT.E_FAIL
          : !(e.Result is MSIEnumError) ? (MySQL.Utilities.SysUtils.Win32.HRESULT)e.Result
          : ((MSIEnumError)e.Result == MSIEnumError.Success || (MSIEnumError)e.Result == MSIEnumError.SuccessRebootRequired) ? MySQL.Utilities.SysUtils.Win32.HRESULT.S_OK : MySQL.Utilities.SysUtils.Win32.HRESULT.E_FAIL;
        if (result == MySQL.Utilities.SysUtils.Win32.HRESULT.S_OK)
        {
          Logger.LogInformation("Installation completed.");
          entry.ImageIndex = 2;

          // On success the next open row is processed, which continues the loop until the sentinel
          // is reached.
          Action next = new Action(() => { RunNextInstallation(); });
          BeginInvoke(next);
        }
        else
        {
          Logger.LogError(string.Format("Installation failed. Error code is: {0}", e.Result));
          entry.ImageIndex = 3;

          // On failure the row keeps the error image and the run stops. currentIndex stays on it
          // so the task label can link to its official page.
          Action next = new Action(() => { InstallationDoneWithError(); });
          BeginInvoke(next);
        }
      }
    }

    /// <summary>
    /// Shows the message of the recognised installer stages in the task label. Other actions change
    /// nothing.
    /// </summary>
    private void CurrentInstallationProgress(object sender, ProgressChangedEventArgs e)
    {
      ChainedInstallerEventArgs args = (e.UserState as ChainedInstallerEventArgs);
      switch (args.Action)
      {
        case ChainedInstallerAction.InstallingTo:
          taskLabel.Text = args.Message;
          break;
        case ChainedInstallerAction.ExecutingCommand:
        case ChainedInstallerAction.ConfiguringProduct:
        case ChainedInstallerAction.FinishingInstall:
        case ChainedInstallerAction.FinishingConfiguration:
        case ChainedInstallerAction.ConfigurationStarting:
          taskLabel.Text = args.Message;
          break;
      }
      if (backgroundWorker.CancellationPending)
      {
        // A pending cancel is passed back by setting Cancel on the same event args object the
        // installer raised.
        args.Cancel = true;
      }
      Update();
    }

    /// <summary>
    /// Rescans so rows for newly installed requirements show as met, then re-enables Next.
    /// </summary>
    private void InstallationDone()
    {
      DoRequirementsChecks();

      nextOk = true;
      SignalChange();
      Update();
    }

    private void InstallationDoneWithError()
    {
      // finished is set so Back no longer asks for confirmation. Next stays disabled until a
      // rescan.
      finished = true;
      nextOk = false;
      gotError = true;
      SignalChange();

      taskLabel.ForeColor = Color.Red;
      taskLabel.Text = Resources.RequirementCheckError;
      Update();
    }

    private void taskLabel_Click(object sender, EventArgs e)
    {
      // The bound check excludes the Items.Count sentinel, which points past the last row.
      if (gotError && currentIndex < requirementsList.Items.Count)
      {
        RequirementEntry requirement = requirementsList.Items[currentIndex].Tag as RequirementEntry;
        Utilities.OpenBrowser(requirement.Requirement.OfficialLink);
      }
    }

    /// <summary>
    /// Stored in each row's Tag. It links the row to its requirement, to the product that needs it,
    /// and to the cache path used for download and install.
    /// </summary>
    private class RequirementEntry
    {
      public PackageRequirement Requirement { get; set; }
      public Product Product { get; set; }
      public string LocalFileName { get; set; }

      public RequirementEntry(PackageRequirement requirement, Product product, string localFileName)
      {
        Requirement = requirement;
        Product = product;
        LocalFileName = localFileName;
      }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The column order here matches the subitem indices used above: 0 state icon, 1 requirement
    /// description, 2 product title, 3 status and progress bar.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.images = new System.Windows.Forms.ImageList(this.components);
      this.taskPanel = new System.Windows.Forms.Panel();
      this.taskBox = new System.Windows.Forms.GroupBox();
      this.taskLabel = new System.Windows.Forms.Label();
      this.requirementsList = new WexInstaller.Core.ListViewWex();
      this.successColumn = new System.Windows.Forms.ColumnHeader();
      this.requirementHeader = new System.Windows.Forms.ColumnHeader();
      this.forProductHeader = new System.Windows.Forms.ColumnHeader();
      this.statusHeader = new System.Windows.Forms.ColumnHeader();
      this.taskPanel.SuspendLayout();
      this.taskBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(522, 52);
      // 
      // images
      // 
      this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.images.ImageSize = new System.Drawing.Size(16, 16);
      this.images.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // taskPanel
      // 
      this.taskPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.taskPanel.Controls.Add(this.taskBox);
      this.taskPanel.Controls.Add(this.requirementsList);
      this.taskPanel.Location = new System.Drawing.Point(40, 150);
      this.taskPanel.Name = "taskPanel";
      this.taskPanel.Size = new System.Drawing.Size(488, 333);
      this.taskPanel.TabIndex = 18;
      // 
      // taskBox
      // 
      this.taskBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.taskBox.Controls.Add(this.taskLabel);
      this.taskBox.Location = new System.Drawing.Point(0, 201);
      this.taskBox.Name = "taskBox";
      this.taskBox.Padding = new System.Windows.Forms.Padding(10);
      this.taskBox.Size = new System.Drawing.Size(485, 129);
      this.taskBox.TabIndex = 20;
      this.taskBox.TabStop = false;
      this.taskBox.Text = "Current Task";
      // 
      // taskLabel
      // 
      this.taskLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.taskLabel.Location = new System.Drawing.Point(10, 24);
      this.taskLabel.Name = "taskLabel";
      this.taskLabel.Size = new System.Drawing.Size(465, 95);
      this.taskLabel.TabIndex = 19;
      this.taskLabel.Text = "label2";
      this.taskLabel.Click += new System.EventHandler(this.taskLabel_Click);
      // 
      // requirementsList
      // 
      this.requirementsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.requirementsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.successColumn,
            this.requirementHeader,
            this.forProductHeader,
            this.statusHeader});
      this.requirementsList.Dock = System.Windows.Forms.DockStyle.Top;
      this.requirementsList.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.requirementsList.FullRowSelect = true;
      this.requirementsList.GhostProductImages = true;
      this.requirementsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.requirementsList.Location = new System.Drawing.Point(0, 0);
      this.requirementsList.MultiSelect = false;
      this.requirementsList.Name = "requirementsList";
      this.requirementsList.OwnerDraw = true;
      this.requirementsList.ProgressBar = null;
      this.requirementsList.ProgressBarCol = 0;
      this.requirementsList.ProgressBarRow = 0;
      this.requirementsList.ShowGroups = false;
      this.requirementsList.ShowItemToolTips = true;
      this.requirementsList.Size = new System.Drawing.Size(488, 195);
      this.requirementsList.SmallImageList = this.images;
      this.requirementsList.TabIndex = 0;
      this.requirementsList.UseCompatibleStateImageBehavior = false;
      this.requirementsList.View = System.Windows.Forms.View.Details;
      // 
      // successColumn
      // 
      this.successColumn.Text = "";
      this.successColumn.Width = 20;
      // 
      // requirementHeader
      // 
      this.requirementHeader.Text = "Requirement";
      this.requirementHeader.Width = 213;
      // 
      // forProductHeader
      // 
      this.forProductHeader.Text = "For Product";
      this.forProductHeader.Width = 181;
      // 
      // statusHeader
      // 
      this.statusHeader.Text = "Status";
      this.statusHeader.Width = 57;
      // 
      // CheckRequirements
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.taskPanel);
      this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.Name = "CheckRequirements";
      this.Size = new System.Drawing.Size(560, 499);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.taskPanel, 0);
      this.taskPanel.ResumeLayout(false);
      this.taskBox.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
