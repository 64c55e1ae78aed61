/*
 * Lists every installed product with a checkbox and, after the user confirms, removes the checked
 * ones one at a time, showing progress in the list and in an optional log. Next starts the run
 * through BeginInvoke. RemoveNextPackage picks the next pending product, hooks its progress and
 * completion events and calls Remove, and the completion handler queues RemoveNextPackage again.
 * When no checked product is left pending, RemovalFinished restores the Next button and sets
 * executed, after which Next advances normally.
 */
using System;
using System.Windows.Forms;

using WexInstaller.Core;

namespace WexInstaller
{
  public partial class RemoveProgress : InstallerPanel
  {

    public RemoveProgress()
    {
      InitializeComponent();
      this.nextOk = true;
      this.backOk = true;
      executed = false;
    }

    /// <summary>
    /// At 0% this logs a start line, and each non-verbose message goes to the log. The percentage
    /// fills both the Progress column text and the bar on the current row.
    /// </summary>
    private void ProductRemovalProgressChanged(object sender, ProductMSIActionProgressEventArgs pe)
    {
      if (pe.ProgressPercentage == 0)
      {
        detailedLog.AppendText(string.Format("Beginning removal of {0}.{1}", (sender as Product).Title, Environment.NewLine));
      }

      if (!pe.Verbose)
        detailedLog.AppendText(string.Format("{0}{1}", pe.Message, Environment.NewLine));
      removingItem.SubItems[2].Text = string.Format(WexInstaller.Properties.Resources.StatusPercentage, pe.ProgressPercentage);
      productList.ProgressBar.Value = pe.ProgressPercentage;
     
    }

    private void ProductRemovalCompleted(object sender, ProductMSIActionCompletedEventArgs pe)
    {
      Product prod = sender as Product;
      // Any exit code other than MSI success is reported as a failure; the format string takes the
      // title and a newline.
      string msg = pe.ExitCode == (int)MSIEnumError.Success ? Properties.Resources.RemovalSucceededText : Properties.Resources.RemovalFailedText;
      detailedLog.AppendText(string.Format(msg, prod.Title, Environment.NewLine));
      // Queued rather than called directly, so the next removal starts on the UI thread after this
      // event handler has returned.
      base.BeginInvoke((MethodInvoker)RemoveNextPackage);
    }

    /// <summary>
    /// Rebuilds the list on each activation. Column 0 is blank for the checkbox, column 1 holds the
    /// title with version and column 2 the progress text. With no installed product, Next stays
    /// disabled.
    /// </summary>
    public override void Activate()
    {
      productList.Items.Clear();
      ListViewItem item;
      foreach (ProductCategory cat in ProductManager.ProductCategories)
      {
        foreach (Product p in cat.Products)
        {
          if (p.Installed)
          {
            item = new ListViewItem(string.Empty);
            item.Name = p.Title;
            item.Tag = p;
            item.SubItems.Add(p.TitleWithVersion);
            item.SubItems.Add(string.Empty);
            item.Checked = true;
            productList.Items.Add(item);
          }
        }
      }
      nextOk = (productList.Items.Count > 0);
      // The bar is drawn in the third column, under the Progress header.
      productList.ProgressBarCol = 2;

      if (!executed)
      {
        this.NextButton.Text = Properties.Resources.NextButtonExecuteText;
      }

      base.Activate();
    }

    public override bool Next()
    {
      if (!executed)
      {
        // Declining leaves the page untouched; either way false is returned, so the wizard stays
        // here while removals run.
        DialogResult res = MessageBox.Show(Properties.Resources.ConfirmRemovalText, Properties.Resources.ConfirmRemovalTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        if (res == DialogResult.Yes)
        {
          enableDetails.Visible = true;
          nextOk = false;
          backOk = false;
          ProductManager.CurrentSetupType = "Remove";
          base.SignalChange();

          base.BeginInvoke((MethodInvoker)RemoveNextPackage);
        }
        return false;
      }

      return base.Next();
    }

    /// <summary>
    /// Takes the first checked item whose product is Configured or Unknown and skips items in other
    /// states, so the cycle ends only once no checked item is in either state.
    /// </summary>
    private void RemoveNextPackage()
    {
      removingItem = null;

      Product p;
      foreach (ListViewItem item in productList.CheckedItems)
      {
        p = item.Tag as Product;

        if (p.CurrentState == ProductState.Configured || p.CurrentState == ProductState.Unknown)
        {
          ProductManager.InstallationStarted = true;
          removingItem = item;
          productList.ProgressBarRow = removingItem.Index;
          productList.ShowProgressBar = true;
          productList.ProgressBar.Value = 0;

          // The handlers are attached before Remove so they are in place when it starts reporting.
          p.ProductMSIActionProgressChanged += new ProductMSIActionProgressHandler(ProductRemovalProgressChanged);
          p.ProductMSIActionCompleted += new ProductMSIActionCompleteHandler(ProductRemovalCompleted);
          p.Remove();

          break;
        }
      }
      if (removingItem == null)
      {
        RemovalFinished();
      }
    }

    private void RemovalFinished()
    {
      productList.ShowProgressBar = false;
      NextButton.Text = Properties.Resources.NextButtonDefaultText;
      nextOk = true;
      SignalChange();

      // From here on, Next asks for no confirmation and moves to the next page.
      executed = true;
      ProductManager.InstallationFinished = true;
    }

    private void productList_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      switch (e.Column)
      {
        // Clicking the blank checkbox header flips every item: with three items, two of them
        // checked, one ends up checked. Each flip raises ItemChecked, which updates nextOk.
        case 0:
          //invert the check state of every item
          ListView lv = sender as ListView;
          foreach (ListViewItem lvi in lv.Items)
          {
            lvi.Checked = !lvi.Checked;
          }
          break;
      }
    }

    /// <summary>
    /// Toggles the log and the spacer above it together and swaps the button caption.
    /// </summary>
    private void enableDetails_Click(object sender, EventArgs e)
    {
      detailedLog.Visible = !detailedLog.Visible;
      spacer.Visible = detailedLog.Visible;
      enableDetails.Text = detailedLog.Visible ? "< &Hide Details" : "&Show Details >";
    }

    private void RemoveProgress_Load(object sender, EventArgs e)
    {
      if (NextButton != null) NextButton.Text = Properties.Resources.NextButtonExecuteText;
    }

    /// <summary>
    /// Next is enabled only while at least one product is checked.
    /// </summary>
    private void productList_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      nextOk = (productList.CheckedItems.Count > 0);
      if (NextButton != null) NextButton.Enabled = nextOk;
    }

    private void productList_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
    {
      //Keep the checkbox column at a fixed width
      if (e.ColumnIndex == 0)
        e.Cancel = true;
    }
  }
}
