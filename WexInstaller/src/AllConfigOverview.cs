/*
 * Configures, one at a time, each installed or updated product whose controller still needs
 * configuration, showing each as a row in a list. Activate fills the list once and then works in
 * two phases: when no row is current it selects the first row and asks the parent wizard to add
 * that product's configuration pages; when a row is current it starts that product's configuration
 * with a progress bar and a timeout handler. ConfigurationChanged receives the controller's
 * events, logs them to the details box, updates the row and, on EndWork, detaches the handlers and
 * moves to the next row. The configuringItem field is the cursor shared by all these methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Properties;

namespace WexInstaller
{
  public partial class AllConfigOverview : InstallerPanel
  {
    #region Data Members
    /// <summary>
    /// Row being configured or waiting to be configured; null before the first activation and after
    /// the last row has finished.
    /// </summary>
    private ListViewItem configuringItem;
    /// <summary>
    /// Kept so the same delegate can be detached from the controller when EndWork arrives.
    /// </summary>
    private ConfigurationEventHandler configuringItemHandler;
    #endregion

    #region Constructors

    public AllConfigOverview()
    {
      InitializeComponent();
      backOk = false;
      nextOk = true;
    }

    #endregion

    #region Panel Overrides

    public override void Activate()
    {
      if (productList.Items.Count <= 0)
      {
        foreach (ProductCategory cat in ProductManager.ProductCategories)
        {
          foreach (Product current in cat.Products)
          {
            // Skips products without a controller and those whose controller reports
            // ConfigurationUnnecessary.
            if (current.Controller != null && current.Controller.CurrentState != ConfigState.ConfigurationUnnecessary)
            {
              if (current.CurrentState == ProductState.Installed
                || current.CurrentState == ProductState.Updated)
              {
                // Column 0 stays empty for the state image; sub-item 1 is the title, 2 the state
                // text and 3 the progress column, which later hosts the progress bar or a link.
                ListViewItem item = new ListViewItem(string.Empty);
                item.Name = current.Title;
                item.Tag = current;
                item.SubItems.Add(current.TitleWithVersion);
                item.SubItems.Add(GetProductStateString(current.Controller.CurrentState));
                item.SubItems.Add(string.Empty);
                // Light gray marks rows that are not the current one.
                SetLineColor(item, Color.LightGray);
                productList.Items.Add(item);
              }
            }
          }
        }
      }
      // The first branch only prepares the pages; when the wizard returns to this panel, the else
      // branch runs the actual configuration for the same row.
      if (configuringItem == null)
      {
        if (productList.Items.Count > 0)
        {
          configuringItem = productList.Items[0];
          configuringItem.StateImageIndex = 0;
          SetLineColor(configuringItem, Color.Black);
          (ParentControl as InstallWizardControl).AddConfigPages(configuringItem.Tag as Product);
        }
      }
      else
      {
        // Next stays disabled until ConfigurationChanged sees EndWork.
        nextOk = false;
        productList.ProgressBarCol = 3;
        productList.ProgressBarRow = configuringItem.Index;
        productList.ShowProgressBar = true;
        productList.ProgressBar.Value = 0;
        configuringItemHandler = new ConfigurationEventHandler(ConfigurationChanged);
        Product currentProduct = configuringItem.Tag as Product;
        currentProduct.Controller.ConfigurationMonitoringEnabled = true;
        // PreAction runs before the handlers are attached and before Configure starts.
        currentProduct.Controller.PreAction();
        currentProduct.Controller.Configured += configuringItemHandler;
        // 180000 ms is a three-minute timeout.
        currentProduct.Controller.ConfigurationTimeOutInterval = 180000;
        currentProduct.Controller.TimeOutOccurred += ConfigureTimeOutOccurring;
        currentProduct.Controller.Configure();
      }
      productList.Focus();
      base.Activate();
    }

    #endregion

    #region ConfiguringItemHandlers

    /// <summary>
    /// If the user cancels the timeout dialog, the controller is cancelled; otherwise the timer is
    /// restarted only if the controller is still Working.
    /// </summary>
    private void ConfigureTimeOutOccurring(object sender, TimeOutEventArgs args)
    {
      if (configuringItem == null || configuringItem.Tag == null || !(configuringItem.Tag is Product))
      {
        Core.Logger.LogError(Properties.Resources.ConfigureTimeOutInvalidProductError);
        return;
      }
      Product product = configuringItem.Tag as Product;
      InfoDialog dlgConfigureTimeOut = InfoDialog.CreateConfigurationTimeoutDialog(args.ReasonTitle,
        args.ReasonDescription, args.ExtendedInformation);
      dlgConfigureTimeOut.TruncatedTextAction = InfoDialog.FitTextsAction.IncreaseDialogWidth;

      DialogResult result = dlgConfigureTimeOut.ShowDialog();
      if (result == DialogResult.Cancel)
      {
        product.Controller.Cancel();
        Core.Logger.LogInformation(Properties.Resources.ConfigureTimeOutUserCancelledText);
      }
      else if (product.Controller.CurrentState == ConfigState.Working)
      {
        product.Controller.ConfigurationTimeOutRestart();
        Core.Logger.LogInformation(Properties.Resources.ConfigureTimeOutUserWaitingText);
      }
    }

    public override bool Next()
    {
      if (configuringItem != null)
      {
        // A product with no configuration pages has nothing to step through, so calling Activate
        // starts its configuration at once, and returning false keeps the wizard on this panel.
        if ((configuringItem.Tag as Product).Controller.NumPages == 0)
        {
          Activate();
          return false;
        }
      }
      return base.Next();
    }

    /// <summary>
    /// States without a case, such as ConfigurationUnnecessary, produce an empty string.
    /// </summary>
    private string GetProductStateString(ConfigState s)
    {
      string stateString = string.Empty;
      switch (s)
      {
        case ConfigState.Uninitialized: stateString = "Initial Configuration."; break;
        case ConfigState.Working: stateString = "Configuring Product."; break;
        case ConfigState.Finalized: stateString = "Configuration Complete."; break;
        case ConfigState.Error: stateString = "Configuration failed. Check details for more information."; break;
      }
      return stateString;
    }

    private void ConfigurationChanged(object sender, ConfigurationEventArgs e)
    {
      if (configuringItem != null)
      {
        // Each event adds one line, for example "name:40 - details" for an event reporting 40
        // percent.
        detailsText.AppendText(string.Format("{0}:{1} - {2}{3}", (configuringItem.Tag as Product).Name, e.PercentComplete, e.Details, Environment.NewLine));
        productList.ProgressBar.Value = e.PercentComplete;
        configuringItem.SubItems[2].Text = GetProductStateString((configuringItem.Tag as Product).Controller.CurrentState);
        if (e.Type == ConfigurationEventType.Failed)
        {
          // Image indexes follow the designer's key order: 0 current, 1 done, 2 error, 3 warning.
          configuringItem.StateImageIndex = 2;
          lastError.ForeColor = Color.Red;
          lastError.Text = string.Format("Last Error: {0}", e.Details);
          ProductManager.ConfigurationErrors.Add(e.Details);
          SetLineColor(configuringItem, Color.Red);
          // Wrapping the text in LinkMarker on both sides makes ListViewWex show it as a link,
          // which productList_LinkActivate handles.
          configuringItem.SubItems[3].Text = string.Format("{0}{1}{0}", ListViewWex.LinkMarker, Properties.Resources.TryAgainLink);
        }
        else if (e.Type == ConfigurationEventType.Warning)
        {
          configuringItem.StateImageIndex = 3;
          lastError.ForeColor = Color.Gold;
          lastError.Text = String.Format("Last Warning: {0}", e.Details);
          ProductManager.ConfigurationWarnings.Add(e.Details);
          configuringItem.SubItems[3].Text = "Please check Detailed Log file for more information.";
        }
        else if (e.Type == ConfigurationEventType.EndWork)
        {
          int i = productList.Items.IndexOf(configuringItem);
          // The row is marked done only if it still shows the current image, so a row that
          // reported an error or warning keeps that icon.
          if (configuringItem.StateImageIndex == 0)
          {
            configuringItem.StateImageIndex = 1;
            SetLineColor(configuringItem, Color.LightGray);
            (ParentControl as InstallWizardControl).RemoveControllerUIChangeRequestHandler(configuringItem.Tag as Product);
          }
          productList.ShowProgressBar = false;
          (configuringItem.Tag as Product).Controller.Configured -= configuringItemHandler;
          (configuringItem.Tag as Product).Controller.TimeOutOccurred -= ConfigureTimeOutOccurring;
          configuringItemHandler = null;

          // Advancing here only prepares the next product's pages; its configuration starts on the
          // next Activate.
          if (i + 1 < productList.Items.Count)
          {
            configuringItem = productList.Items[i + 1];
            configuringItem.StateImageIndex = 0;
            SetLineColor(configuringItem, Color.Black);
            (ParentControl as InstallWizardControl).AddConfigPages(configuringItem.Tag as Product);
          }
          else
          {
            configuringItem = null;
          }
          nextOk = true;
        }
      }
      // Called for every event, even when no row is current.
      base.SignalChange();
    }

    private void SetLineColor(ListViewItem item, Color color)
    {
      item.ForeColor = color;
      foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
      {
        subItem.ForeColor = color;
      }
    }
    #endregion

    #region Event Handlers

    private void enableDetails_Click(object sender, EventArgs e)
    {
      // The spacer is shown and hidden together with the details box.
      detailsText.Visible = !detailsText.Visible;
      spacer.Visible = detailsText.Visible;
      enableDetails.Text = detailsText.Visible ? "Hide Details" : "Show Details";
    }

    /// <summary>
    /// Handles the LinkActivate event of the productList control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="LinkActivationEventArgs" /> instance containing the event data.</param>
    private void productList_LinkActivate(object sender, LinkActivationEventArgs e)
    {
      // Try Again resets the current row, removes its pages, then makes the clicked row current
      // and presses Next to run its configuration again.
      if (e.SubItem.Text.Contains(Properties.Resources.TryAgainLink))
      {
        if (configuringItem != null)
        {
          // Index -1 clears the state image of the row being replaced.
          configuringItem.StateImageIndex = -1;
          SetLineColor(configuringItem, Color.LightGray);
          (ParentControl as InstallWizardControl).RemoveConfigPages("Config");
          (ParentControl as InstallWizardControl).RemoveConfigPages("Config_Opt");
        }
        configuringItem = e.Item;
        configuringItem.StateImageIndex = 0;
        configuringItem.SubItems[2].Text = "";
        configuringItem.SubItems[3].Text = "";
        SetLineColor(configuringItem, Color.Black);
        (configuringItem.Tag as Product).Controller.PreAction();
        (ParentControl as InstallWizardControl).AddConfigPages(configuringItem.Tag as Product);
        base.NextButton.PerformClick();
      }
    }

    #endregion
  }
}
