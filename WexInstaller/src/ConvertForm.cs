/*
 * Converts each product pair in ProductManager.ProductsNeedConversion by removing the first
 * product and installing the second, one MSI action at a time, while showing combined progress and
 * a log that can be expanded. ConvertForm_Load starts the chain with InstallNextPackage, and each
 * ProductMSIActionCompleted event starts the next action until the work counter runs out. pIndex
 * picks the current pair and currentStep says whether its remove or install half runs next. Server
 * pairs are applied as a single update where preparation succeeds, and that update counts for both
 * halves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using WexInstaller.Core;
using System.Drawing;

namespace WexInstaller
{
  public partial class ConvertForm : Form
  {
    /// <summary>
    /// Number of MSI actions still to finish, two per pair; when it drops to zero the form closes.
    /// </summary>
    private int leftToConvert;
    private bool detailsShown;
    private Size collapsedSize;
    /// <summary>
    /// Index of the pair being converted; it starts at -1 so the first InstallNextPackage moves it
    /// to 0.
    /// </summary>
    private int pIndex;
    /// <summary>
    /// Set once a server action's progress drops back to 0 after having been above 0, so its later
    /// progress is counted in the upper half of that pair's range.
    /// </summary>
    private bool secondPhase = false;
    private int lastProgressValue = 0;
    private ConvertStep currentStep;

    public ConvertForm()
    {
      InitializeComponent();
      this.Text = String.Empty;
      // Taken after the designer layout so the Details button can return to this height.
      collapsedSize = this.Size;
      // The two license texts are passed to the caption format in the opposite order for
      // commercial and non-commercial configurations.
      if (InstallerConfiguration.Commercial)
      {
        this.Text = String.Format(WexInstaller.Properties.Resources.ConvertDialogCaption,
          WexInstaller.Properties.Resources.GPLLicenseText,
          WexInstaller.Properties.Resources.CommercialLicenseText);
      }
      else
      {
        this.Text = String.Format(WexInstaller.Properties.Resources.ConvertDialogCaption,
          WexInstaller.Properties.Resources.CommercialLicenseText,
          WexInstaller.Properties.Resources.GPLLicenseText);
      }
      this.pIndex = -1;
      this.currentStep = ConvertStep.Remove;
      convertLabel.Visible = false;
      leftToConvert = ProductManager.ProductsNeedConversion.Count * 2;
      convertProgressBar.Minimum = 0;
      // Each action gets 100 units, so each pair spans 200; with 2 pairs leftToConvert is 4 and
      // Maximum is 400.
      convertProgressBar.Maximum = leftToConvert * 100;
      detailsButton.Text = WexInstaller.Properties.Resources.DetailsCollapsed;
    }

    private void InstallNextPackage()
    {
      // The index only moves on before a remove, so the install half reuses the same pair.
      if (this.currentStep == ConvertStep.Remove)
        this.pIndex++;

      // With an empty list the first call returns here and no action starts.
      if (this.pIndex == ProductManager.ProductsNeedConversion.Count)
        return;
      Tuple<Product, Product> currentTuple = ProductManager.ProductsNeedConversion[pIndex];

      if (this.currentStep == ConvertStep.Remove)
      {
        // Reinitialize both products before converting the first into the second.
        currentTuple.Item1.PostInitialize(true);
        currentTuple.Item2.PostInitialize(true);

        // The new product is installed into the folder the old one used.
        currentTuple.Item2.InstallationPath = currentTuple.Item1.InstallationPath;

        ProductManager.InstallationStarted = true;
        convertLabel.Visible = true;
        convertLabel.Text = String.Format(WexInstaller.Properties.Resources.ConvertingProductMessage, currentTuple.Item1.Name);
        if (currentTuple.Item1.IsServerProduct)
          UpdateServer(currentTuple.Item1, currentTuple.Item2);
        else
          RemovePhase(currentTuple.Item1);
      }
      else
      {
        InstallPhase(currentTuple.Item2);
      }
    }

    /// <summary>
    /// Handlers are attached before Remove so that its completion continues the chain.
    /// </summary>
    private void RemovePhase(Product p)
    {
      AttachHandlers(p);
      p.Remove();
    }

    private void InstallPhase(Product p)
    {
      AttachHandlers(p);
      p.Install();
    }

    /// <summary>
    /// Special processing for server.  Instead of removing the old product and
    /// installing the new one, the new product is prepared for conversion and
    /// applied as an update that keeps the data directory and service name.
    /// </summary>
    /// <param name="oldProduct">The installed server product.</param>
    /// <param name="newProduct">The server product to convert to.</param>
    private void UpdateServer(Product oldProduct, Product newProduct)
    {
      this.secondPhase = false;
      this.lastProgressValue = 0;

      // If preparing the update fails, the server pair falls back to a normal remove followed by
      // an install.
      bool updated = MSICommon.PrepareProductForConvert(newProduct);
      if (!updated)
      {
        RemovePhase(oldProduct);
        return;
      }

      AttachHandlers(newProduct);
      // The update is one MSI action standing for both halves, so one unit of work is taken off
      // here and the completion handler takes off the other.
      this.leftToConvert--;
      // Marked as Install so that completion flips the step back to Remove and the next pair gets
      // a new index.
      this.currentStep = ConvertStep.Install;
      oldProduct.Controller.Initialize(false);
      ServerProductConfigurationController newController = (ServerProductConfigurationController)newProduct.Controller;
      ServerProductConfigurationController oldController = (ServerProductConfigurationController)oldProduct.Controller;
      // The new server keeps the old data directory and service name.
      newController.DataDir = oldController.DataDir;
      newController.ServiceName = oldController.ServiceName;
      // Remember that the packages was initialized when we did PostInitialize() so the
      // first package is the main server package.  Add it to the new product.
      newProduct.Packages.Add(oldProduct.Packages[0]);

      newProduct.Update();
    }

    private void AttachHandlers(Product p)
    {
      p.ProductMSIActionProgressChanged += new ProductMSIActionProgressHandler(ProductMSIActionProgressChanged);
      p.ProductMSIActionCompleted += new ProductMSIActionCompleteHandler(ProductMSIActionCompleted);
    }


    private void InstallationFinished()
    {
      convertProgressBar.Value = convertProgressBar.Maximum;
      ProductManager.InstallationFinished = true;
      this.Close();
    }


    private void AddToDetailsText(String msg)
    {
      this.detailsLog.AppendText(Environment.NewLine + msg);
    }

    /// <summary>
    /// Receives notification of the progress of a MSI install action.
    /// </summary>
    /// <param name="sender">The product being converted.</param>
    /// <param name="pe">Progress information for the action.</param>
    private void ProductMSIActionProgressChanged(object sender, ProductMSIActionProgressEventArgs pe)
    {
      Product p = sender as Product;
      if (!pe.Verbose)
        this.AddToDetailsText(pe.Message);
      if(pe.ProgressPercentage == 0 && this.lastProgressValue > 0) {
        this.secondPhase = true;
      }
      this.lastProgressValue = pe.ProgressPercentage;
      // Each earlier pair fills 200 units; for example, at pIndex 1, 40 percent through an install
      // step gives 200 + 40 + 100 = 340 out of 400.
      int overallProgress = (pIndex * 200) + pe.ProgressPercentage; 
      if(p.IsServerProduct) {
        if(this.secondPhase)
          overallProgress += 100;
        else if(this.currentStep == ConvertStep.Install)
          overallProgress += 100;
      }
      else if(this.currentStep == ConvertStep.Install)
        overallProgress += 100;
      convertProgressBar.Value = overallProgress;
    }

    /// <summary>
    /// Receive notification when an action completes.
    /// </summary>
    /// <param name="sender">The product being converted.</param>
    /// <param name="pe">Completion information for the action.</param>
    private void ProductMSIActionCompleted(object sender, ProductMSIActionCompletedEventArgs pe)
    {
      Product p = sender as Product;
      this.AddToDetailsText("Final actions.");
      if (pe.Cancelled)
        this.AddToDetailsText("Product conversion cancelled");
      else if (pe.Error != null)
        this.AddToDetailsText("Product conversion failed");
      else
        this.AddToDetailsText("Product conversion succeeded");
      // The step flips even after a cancelled or failed action, and the chain goes on to the next
      // action.
      if (this.currentStep == ConvertStep.Remove)
        this.currentStep = ConvertStep.Install;
      else
        this.currentStep = ConvertStep.Remove;

      // Marks the product as an upgrade and runs the controller's post-action steps; server
      // products run their pre-action steps first.
      if (p.Controller != null)
      {
        p.IsUpgrade = true;
        if (p.IsServerProduct)
        {
          p.Controller.PreAction();
        }
        p.Controller.PostAction();
      }
      leftToConvert--;

      if (leftToConvert > 0)
        InstallNextPackage();
      else
        InstallationFinished();
    }

    // Handles click on Details button
    private void detailsButton_Click(object sender, EventArgs e)
    {
      if (this.detailsShown)
      {
        this.detailsButton.Text = WexInstaller.Properties.Resources.DetailsCollapsed;
        this.Size = collapsedSize;
        this.detailsShown = false;
      }
      else
      {
        this.detailsButton.Text = WexInstaller.Properties.Resources.DetailsExpanded;
        // Expanding adds the height between the bottom of the progress bar and the bottom of the
        // log, so the log comes into view.
        Int32 patchHeight = this.detailsLog.Bottom - this.convertProgressBar.Bottom;
        this.Size = new Size(this.Size.Width, this.Size.Height + patchHeight);
        this.detailsShown = true;
      }
    }

    private void ConvertForm_Load(object sender, EventArgs e)
    {
      // The wait form is hidden before the first action starts.
      WaitForm.HideIt();
      InstallNextPackage();
    }
  }
}
