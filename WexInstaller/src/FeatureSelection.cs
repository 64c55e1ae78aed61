/*
 * Runs the installer page where the user picks a product catalog and an architecture, then checks
 * products and features in a tree. The catalog combo holds CatalogState entries for each catalog,
 * followed by two fixed entries for all products and for installed products. Changing either combo
 * updates ProductManager.ActiveCatalog where needed and calls UpdateFeatureDisplay, which rebuilds
 * the tree through FillFeatureTree and recomputes drive space. Next only proceeds after
 * DoSanityChecks has found no two server products that share a data directory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WexInstaller.Controls;
using WexInstaller.Core;
using MySQL.Utilities;
using System.Drawing;
using WexInstaller.Properties;

namespace WexInstaller
{
  public partial class FeatureSelection : InstallerPanel
  {
    /// <summary>
    /// One entry of the catalog combo: a real catalog, or one of the two aggregate entries, which
    /// have a null catalog. DownloadState is also the image index that catalogList_DrawItem passes
    /// to catalogImageList.
    /// </summary>
    private class CatalogState
    {
      /// <summary>
      /// These values are image indexes into catalogImageList as well as states, so renumbering
      /// them changes the icon drawn.
      /// </summary>
      public const int ProductsDownload = 0;
      public const int ProductsInCache = 1;
      public const int InstalledProducts = 2;

      public ProductCatalog catalog;
      public int DownloadState;
      public string Text;

      public CatalogState(ProductCatalog catalog)
      {
        this.catalog = catalog;
        this.Text = catalog.Description;
        this.DownloadState = ProductsInCache;
        // The ProductsInCache assignment above is replaced here by the computed state.
        this.DownloadState = this.GetCatalogDownloadState(catalog);
      }

      /// <summary>
      /// The null catalog tells catalogList_SelectedIndexChanged to clear the active catalog.
      /// isAllProducts chooses between scanning every category and the fixed InstalledProducts
      /// state.
      /// </summary>
      public CatalogState(string text, bool isAllProducts)
      {
        catalog = null;
        this.Text = text;
        this.DownloadState = ProductsInCache;

        if (isAllProducts)
          this.DownloadState = this.GetAllDownloadState();
        else
          this.DownloadState = InstalledProducts;
      }

      public Boolean NeedsDownload
      {
        get
        {
          return DownloadState == ProductsDownload;
        }
      }

      public String SubText
      {
        get
        {
          if (DownloadState == ProductsInCache)
            return Resources.PackagesAvailable;
          if (DownloadState == InstalledProducts)
            return Resources.PackagesAlreadyInstalled;
          return Resources.PackagesAvailableForDownload;
        }
      }

      /// <summary>
      /// Returns ProductsDownload as soon as one product is not found locally. A catalog with no
      /// products yields ProductsInCache.
      /// </summary>
      public int GetCatalogDownloadState(ProductCatalog catalog)
      {
        int result = ProductsInCache;

        foreach (CatalogProduct product in catalog.Products)
        {
          if (!product.ReferencedProduct.FoundLocal)
          {
            result = ProductsDownload;
            break;
          }
        }

        return result;
      }

      /// <summary>
      /// Checks every product in every category. One product not found locally is enough to report
      /// ProductsDownload.
      /// </summary>
      public int GetAllDownloadState()
      {
        int result = ProductsInCache;

        foreach (ProductCategory category in ProductManager.ProductCategories)
          foreach (Product product in category.Products)
            if (!product.FoundLocal)
              result = ProductsDownload;

        return result;
      }
    }

    public FeatureSelection()
    {
      InitializeComponent();
      Caption = "Feature Selection";
      // Links the feature box to the tree so the two controls can work together.
      featureBox.FeatureTree = featureTree;

      architectureCombobox.SelectedIndex = -1; // No selected index yet since we look for an existing selection before we set a default.
      // On a 32-bit OS the architecture combo stays hidden. Unless Activate sets it, its index
      // stays -1, which later maps to Any.
      if (!MySQL.Utilities.SysUtils.Win32.Is64BitOS())
      {
        architectureCombobox.Visible = false;
        architectureLabel.Visible = false;

        // Adjust the catalog list box width since we don't have an architecture
        // combo displayed on the screen.
        catalogList.Width = featureBox.Right - catalogList.Left;
      }
    }

    public override void Activate()
    {
      // Find out whether there was a catalog selection and which one it was.
      var activeCatalogName = "";
      if (ProductManager.ActiveCatalog != null)
        activeCatalogName = ProductManager.ActiveCatalog.Name;
      // A default architecture is chosen only while nothing is selected, so a user's earlier
      // choice survives reactivation. A 64-bit active catalog selects index 1 ("64-Bit"),
      // otherwise index 0.
      if (architectureCombobox.SelectedIndex == -1)
      {
        if (ProductManager.ActiveCatalog != null)
        {
          if (ProductManager.ActiveCatalog.Requires64BitArchitecture)
            architectureCombobox.SelectedIndex = 1;
          else
            architectureCombobox.SelectedIndex = 0;
        }
      }

      // We don't care whether the catalog is for x86 or x64 that's decided by
      // the architecture combo box now. We'll keep the old index in case the
      // combo box might still have a selection. Otherwise we'll select the first
      // entry.
      int selectedIndex = catalogList.SelectedIndex;
      catalogList.Items.Clear();
      // Only catalogs without the 64-bit requirement are listed, so each catalog name appears
      // once. The bitness is applied later by matching names in catalogList_SelectedIndexChanged.
      foreach (ProductCatalog each in ProductManager.Catalogs)
      {
        if (!each.Requires64BitArchitecture)
        {
          catalogList.Items.Add(new CatalogState(each));
          // A selection kept from the previous activation takes precedence over matching the
          // active catalog by name.
          if ((selectedIndex == -1) && (each.Name == activeCatalogName))
            selectedIndex = catalogList.Items.Count - 1;
        }
      }

      // These two entries must stay last. UpdateFeatureDisplay recognises them only by their
      // positions, Count - 2 and Count - 1.
      catalogList.Items.Add(new CatalogState(Resources.AllMySQLProducts, true));
      catalogList.Items.Add(new CatalogState(Resources.InstalledMySQLProducts, false));
      // Clear left the index at -1, so setting it here raises SelectedIndexChanged, which rebuilds
      // the tree.
      if (selectedIndex > -1)
        catalogList.SelectedIndex = selectedIndex;
      else
        catalogList.SelectedIndex = 0;

      catalogList.Focus();

      NextButton.Text = Resources.NextButtonDefaultText;

      // This panel can always be activated
      backOk = true;
      nextOk = true;
      SignalChange();
      base.Activate();
    }

    /// <summary>
    /// Short-circuits, so base.Next is not called when a data directory conflict remains.
    /// </summary>
    public override bool Next()
    {
      return DoSanityChecks() && base.Next();
    }

    private void UpdateFeatureDisplay()
    {
      if (catalogList.SelectedIndex < 0)
        return;
      ProductCatalog catalog = null;

      CatalogState state;
      // For example, with three catalogs the combo has five items: index 4 means installed
      // products and index 3 means all products.
      bool installedItems = (catalogList.SelectedIndex == catalogList.Items.Count - 1);
      bool allProducts = (catalogList.SelectedIndex == catalogList.Items.Count - 2);
      CatalogArchitecture architecture;
      // Index -1 (hidden or unset combo) and index 2 ("Any") both map to CatalogArchitecture.Any.
      switch (architectureCombobox.SelectedIndex)
      {
        case 0:
          architecture = CatalogArchitecture.X86;
          break;
        case 1:
          architecture = CatalogArchitecture.X64;
          break;
        default:
          architecture = CatalogArchitecture.Any;
          break;
      }

      state = catalogList.Items[catalogList.SelectedIndex] as CatalogState;
      catalog = state.catalog;
      FillFeatureTree(architecture, allProducts, installedItems, catalog);
      // Selects the first node so the feature box shows details for it. With an empty tree the box
      // is cleared.
      if (featureTree.Nodes.Count > 0)
      {
        featureTree.SelectedNode = featureTree.Nodes[0];
        featureBox.SelectedObject = featureTree.SelectedNode.Tag as ProductElement;
      }
      else
        featureBox.SelectedObject = null;

      // Measures space on the installation path of the first product proposed for installation. If
      // none is found, or its path is empty, Program Files is used.
      string path = "";
      foreach (Product current in ProductManager.Products)
      {
        if (current.ProposedInstalled)
        {
          path = current.InstallationPath;
          break;
        }
      }
      if (String.IsNullOrEmpty(path))
        path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      driveSpace.Calculate(path);
    }

    /// <summary>
    /// The tree's architecture and the feature box settings are assigned before products are
    /// fetched from featureBox.GetProducts for each category.
    /// </summary>
    private void FillFeatureTree(CatalogArchitecture architecture, bool allProducts, bool installedItems, ProductCatalog catalog)
    {
      featureTree.Nodes.Clear();

      featureTree.Architecture = architecture;
      featureBox.Catalog = catalog;
      featureBox.ListAllItems = allProducts;
      featureBox.ListInstalledItems = installedItems;

      foreach (ProductCategory category in ProductManager.ProductCategories)
      {
        List<Product> products = featureBox.GetProducts(category);
        TreeNode categoryNode = null;
        // A category node is added only when it has more than one product. A single product is
        // added with a null parent node.
        if (products.Count > 1)
          categoryNode = featureTree.AddCategory(category);
        foreach (Product product in products)
          featureTree.AddProduct(product, categoryNode);
      }
    }

    /// <summary>
    /// Compares new server products pairwise against other server products to find a shared data
    /// directory, letting the user choose a new one or stopping.
    /// </summary>
    private bool DoSanityChecks()
    {
      bool success = true;
      //
      // Server portion - Check the products that have been installed, and their DataDir. 
      // If more than one product has the sam DataDir, then pop up a dialog and force them to select a new directory
      //
      List<Product> proposedInstallation = new List<Product>();
      foreach (ProductCategory category in ProductManager.ProductCategories)
        if (category.Type == ProductCategoryType.Server)
          proposedInstallation.AddRange(category.Products);

      // i starts at -1 and is incremented in the condition, so the loop covers indexes 0 to Count
      // - 1 and stops once success is false.
      for (int i = -1; success && (++i < proposedInstallation.Count); )
      {
        Product p = proposedInstallation[i];
        // The first product of a pair must be a new proposal. The second, checked below, may also
        // be one that is already installed.
        if (p.Installed || !p.ProposedInstalled)
          continue; // Either this server is already installed or not proposed to be installed. Doesn't matter at the moment.

        ServerProductConfigurationController config = p.Controller as ServerProductConfigurationController;
        if (config == null)
          continue; // This product doesn't have a server configuration..

        for (int j = i; ++j < proposedInstallation.Count; )
        {
          Product p2 = proposedInstallation[j];
          if (!p2.Installed && !p2.ProposedInstalled)
            continue;

          ServerProductConfigurationController config2 = p2.Controller as ServerProductConfigurationController;
          if (config2 == null)
            continue; // This product doesn't have a server configuration..

          // Directories are compared ignoring case, so paths that differ only in letter case count
          // as the same.
          if (!config.DataDir.Equals(config2.DataDir, StringComparison.CurrentCultureIgnoreCase))
            continue;

          // We've found another server that's going to be installed with the same data directory. Pop
          // up a dialog that tells them...
          DialogResult dialogResult = MessageBox.Show(
            string.Format(Resources.EnterNewPathForServerDataDirText, p.TitleWithVersionAndArchitecture, p2.TitleWithVersionAndArchitecture, config.DataDir), 
            Resources.ValidationErrorTitle, 
            MessageBoxButtons.YesNo, 
            MessageBoxIcon.Error);
          
          // Yes opens a folder browser that starts at the conflicting directory.
          if (dialogResult == DialogResult.Yes)
          {
            FolderBrowserDialog browserDialog = new FolderBrowserDialog();
            browserDialog.SelectedPath = config.DataDir;
            dialogResult = browserDialog.ShowDialog(this);
            // Only a confirmed, different path is accepted. The controller is reinitialised with
            // it and the scan moves on to the next candidate.
            if ((dialogResult == DialogResult.OK) && !browserDialog.SelectedPath.Equals(config.DataDir, StringComparison.CurrentCultureIgnoreCase))
            {
              config.DataDir = browserDialog.SelectedPath;
              config.Initialize(false);
              browserDialog.Dispose();
              continue; // Confirm that the DataDirs are different...
            }
            browserDialog.Dispose();
          }

          // A No answer, a cancelled browser or an unchanged path all block the page by returning
          // false.
          success = false;
          return success;
        } // for j
      } // for i

      return success;
    }

    private void featureTree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      featureBox.SelectedObject = e.Node.Tag as ProductElement;
    }

    /// <summary>
    /// Selecting the node that is being checked makes AfterSelect show its details in the feature
    /// box.
    /// </summary>
    private void featureTree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      FeatureTreeView tree = sender as FeatureTreeView;
      if (tree != null) tree.SelectedNode = e.Node;
    }

    /// <summary>
    /// Any change in what is proposed for installation updates the required-space display.
    /// </summary>
    private void featureTree_ProductInstallationProposalChanged(object sender, FeatureTreeView.ProductChangedEventArgs e)
    {
      driveSpace.CalculateRequiredSpace();
    }

    private void featureTree_AfterCollapse(object sender, TreeViewEventArgs e)
    {
      featureBox.SelectedObject = e.Node.Tag as ProductElement;
    }

    /// <summary>
    /// Draws the status icon for DownloadState, then the entry text, then the status subtext. Each
    /// part is shifted right by the previous part's width plus 5 pixels.
    /// </summary>
    private void catalogList_DrawItem(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();
      if (e.Index < 0)
        return;

      CatalogState state = catalogList.Items[e.Index] as CatalogState;

      Rectangle bounds = e.Bounds;
      bounds.X += 2;
      StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
      format.LineAlignment = StringAlignment.Center;
      format.Trimming = StringTrimming.EllipsisCharacter;
      catalogImageList.Draw(e.Graphics, bounds.X, bounds.Y, state.DownloadState);
      bounds.X += (catalogImageList.ImageSize.Width + 5);
      bool selected = (e.State & DrawItemState.Selected) != 0;
      e.Graphics.DrawString(state.Text, e.Font, selected ? Brushes.White : Brushes.Black, bounds, format);
      SizeF size = e.Graphics.MeasureString(state.Text, e.Font);
      bounds.X += size.ToSize().Width + 5;
      
      // Selected rows use white throughout. Otherwise the subtext is green when a download is
      // needed and light gray when it is not.
      Brush brush = selected ? Brushes.White : (state.NeedsDownload ? Brushes.MediumSeaGreen : Brushes.LightGray);
      e.Graphics.DrawString(state.SubText, e.Font, brush, bounds, format);
      format.Dispose();
    }

    private void catalogList_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Clearing the list on a later activation reports index -1.
      if (catalogList.SelectedIndex < 0)
        return;
      CatalogState catalogState = catalogList.Items[catalogList.SelectedIndex] as CatalogState;
      // The all-products and installed-products entries have no catalog, so the active catalog is
      // cleared.
      if (catalogState.catalog == null)
        ProductManager.ActiveCatalog = null;
      else
      {
        // Index -1 or 2 ("Any") uses the bitness of the operating system.
        bool is64Bit;
        switch (architectureCombobox.SelectedIndex)
        {
          case 0:
            is64Bit = false;
            break;
          case 1:
            is64Bit = true;
            break;
          default:
            is64Bit = MySQL.Utilities.SysUtils.Win32.Is64BitOS();
            break;
        }

        // Picks the catalog with the same name and matching bitness. If none matches,
        // ActiveCatalog is left unchanged.
        foreach (var catalog in ProductManager.Catalogs)
        {
          if ((catalog.Requires64BitArchitecture == is64Bit) && (catalog.Name == catalogState.catalog.Name))
          {
            ProductManager.ActiveCatalog = catalog;
            break;
          }
        }
      }

      UpdateFeatureDisplay();
    }

    /// <summary>
    /// The architecture change only refilters the tree; ActiveCatalog is set again only when the
    /// catalog selection changes.
    /// </summary>
    private void architectureCombobox_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateFeatureDisplay();
    }
  }
}
