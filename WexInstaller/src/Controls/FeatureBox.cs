/*
 * Shows a header band and an owner-drawn checkbox list for the selected catalog element, which is
 * either a product with its features or a category with its products. Setting SelectedObject
 * rebuilds the list through UpdateFeatureList and repaints. Checkbox images are not taken from the
 * nodes' Checked flags; DrawNode works them out from the model each time. BeforeCheck vetoes
 * blocked items, and AfterCheck then toggles ProposedInstalled on the model and reports the change
 * to FeatureTree. Changes raised by FeatureTree come back through its
 * ProductInstallationProposalChanged event and repaint the list. Mouse handlers show a warning
 * tooltip on product rows that cannot be chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using WexInstaller.Core;
using System.ComponentModel;
using System.Drawing;
using WexInstaller.Controls;

namespace WexInstaller.Controls
{
  public partial class FeatureBox : UserControl
  {
    /// <summary>
    /// Height of the painted header band in pixels; OnPaint only redraws the header when the clip
    /// area reaches into this band.
    /// </summary>
    private int HEADER_HEIGHT = 44; //pixels
    /// <summary>
    /// Holds either a Product or a ProductCategory; UpdateFeatureList treats any non-Product as a
    /// category.
    /// </summary>
    private ProductElement selectedObject = null;
    private Font largeFont;
    private Font smallFont;
    /// <summary>
    /// Stays empty until the first DrawNode measures it; after that it places the checkbox glyph,
    /// the text offset and the area InvalidateCheckbox repaints.
    /// </summary>
    private Size checkBoxGlyphSize;
    /// <summary>
    /// Node under the pointer at the last mouse move, so MouseMove only acts when the pointer
    /// enters a different node.
    /// </summary>
    private TreeNode nodeForToolTip;
    /// <summary>
    /// Time the last tooltip was shown; MouseMove compares it with AutoPopDelay and ReshowDelay
    /// before showing another.
    /// </summary>
    private DateTime lastToolTipSeen = DateTime.Now;
    private FeatureTreeView featureTreeview;

    #region Constructors

    public FeatureBox()
    {
      InitializeComponent();
    }

    internal FeatureTreeView FeatureTree
    {
      get { return featureTreeview; }
      // Unhooks the old tree before storing the new one, so the control does not keep repainting
      // on changes from a tree it no longer shows.
      set 
      { 
        if (featureTreeview != null)
        {
          featureTreeview.ProductInstallationProposalChanged -= new EventHandler<FeatureTreeView.ProductChangedEventArgs>(featureTreeview_ProductInstallationProposalChanged);
        }
        featureTreeview = value; 
        if (featureTreeview != null)
        {
          featureTreeview.ProductInstallationProposalChanged += new EventHandler<FeatureTreeView.ProductChangedEventArgs>(featureTreeview_ProductInstallationProposalChanged);
        }
      }
    }


    #endregion

    public ProductElement SelectedObject
    {
      get { return selectedObject; }
      // The header must be redrawn as well as the list, so the whole client area is invalidated
      // after repopulating.
      set
      {
        selectedObject = value;
        UpdateFeatureList();
        this.Invalidate(this.ClientRectangle);
      }
    }


    /// <summary>
    /// Only its Name is read, in GetProducts, to pick same-named catalogs; it must be set before a
    /// category is shown while neither listing flag is on.
    /// </summary>
    public ProductCatalog Catalog
    {
      get;
      set;
    }

    /// <summary>
    /// Either flag switches GetProducts from catalog matching to plain listing of the category's
    /// products, with ListAllItems taking in uninstalled ones too.
    /// </summary>
    public bool ListAllItems { get; set; }
    public bool ListInstalledItems { get; set; }

    #region Populate feature list

    private void UpdateFeatureList()
    {
      // Clearing first means a null selection leaves an empty list rather than stale nodes.
      featureList.Nodes.Clear();

      if (SelectedObject == null)
        return;

      if (SelectedObject is Product)
      {
        PopulateProduct();
      }
      else
      {
        PopulateProductCategory();
      }
    }

    /// <summary>
    /// Loads all the components of a product in the list.
    /// </summary>
    private void PopulateProduct()
    {
      Product p = SelectedObject as Product;

      // When the mutually excluded product is installed or proposed, the list stays empty and none
      // of this product's features can be chosen.
      if (p.MutualExcludedProduct != null)
      {
        if (p.MutualExcludedProduct.Installed || p.MutualExcludedProduct.ProposedInstalled)
          return;
      }

      List<ProductFeature> features = p.GetProductFeatures();
      // Flattens two levels into sibling root nodes: each top-level feature and its direct
      // sub-features. Only features with components get a node, and deeper levels are not listed.
      foreach (ProductFeature psf in features)
      {
        // The continue also skips this feature's sub-features, so hiding a parent hides its
        // children.
        if (psf.Display == "0") continue;
        if (psf.HasComponents != null && psf.HasComponents.Length > 0)
        {
          TreeNode n = featureList.Nodes.Add(psf.Title);
          n.Tag = psf;
        }
        foreach (ProductFeature spf in psf.Features)
        {
          if (spf.Display == "0") continue;
          if (spf.HasComponents != null && spf.HasComponents.Length > 0)
          {
            TreeNode n2 = featureList.Nodes.Add(spf.Title);
            n2.Tag = spf;
          }
        }
      }
    }

    /// <summary>
    /// Loads all products of a category in the list.
    /// </summary>
    private void PopulateProductCategory()
    {
      ProductCategory cat = SelectedObject as ProductCategory;
      if (cat == null) return;
      // When the tree accepts any architecture, both builds of a product can appear, so titles
      // include the architecture to tell them apart.
      bool allowX64 = FeatureTree.Architecture == CatalogArchitecture.Any;
      List<Product> products = GetProducts(cat);
      
      foreach (Product p in products)
      {
        TreeNode n = featureList.Nodes.Add(allowX64 ? p.TitleWithVersionAndArchitecture : p.TitleWithVersion);
        n.Tag = p;
      }
    }

    /// <summary>
    /// Maps the tree's catalog architecture to a package architecture, then collects the category's
    /// products in one of two modes. Duplicates are removed by product Name, and the first product
    /// found wins. Reads FeatureTree.Architecture, so FeatureTree must be set.
    /// </summary>
    public List<Product> GetProducts(ProductCategory category)
    {
      List<Product> products = new List<Product>();
      bool allowX64 = FeatureTree.Architecture == CatalogArchitecture.Any;
      PackageArchitecture architecture;
      switch (FeatureTree.Architecture)
      {
        case CatalogArchitecture.X86:
          architecture = PackageArchitecture.X86;
          break;
        case CatalogArchitecture.X64:
          architecture = PackageArchitecture.X64;
          break;
        default:
          architecture = PackageArchitecture.Any;
          break;
      }

      if (ListAllItems || ListInstalledItems)
      {
        Dictionary<string, Product> productsToAdd = new Dictionary<string, Product>();
        foreach (Product p in category.Products)
        {
          // Products built for any architecture always pass. With X86 selected, an X64 product is
          // dropped, while an Any product is kept.
          bool filterNotNeeded = allowX64 || p.Architecture == PackageArchitecture.Any;
          if (filterNotNeeded || p.Architecture == architecture)
          {
            if (ListAllItems || p.Installed)
            {
              if (!productsToAdd.ContainsKey(p.Name))
              {
                productsToAdd[p.Name] = p;
              }
            }
          }
        }
        products.AddRange(productsToAdd.Values);
      }
      else
      {

        List<ProductCatalog> cats = new List<ProductCatalog>();
        // Catalogs are matched on bitness only when a specific architecture is set. X86 gives is64
        // false and keeps only catalogs that do not require 64-bit; the default case sets allowX64
        // and keeps every same-named catalog.
        bool is64 = architecture == PackageArchitecture.X64;
        foreach (ProductCatalog productCatalog in ProductManager.Catalogs)
        {
          if (productCatalog.Name.Equals(Catalog.Name, StringComparison.InvariantCultureIgnoreCase))
          {
            if (allowX64 || productCatalog.Requires64BitArchitecture == is64)
              cats.Add(productCatalog);
          }
        }
        Dictionary<string, Product> uniqueProducts = new Dictionary<string, Product>();
        // A product is kept when some selected catalog lists a ProductId equal to its Name,
        // compared case-insensitively.
        foreach (Product p in category.Products)
        {
          foreach (ProductCatalog catalog in cats)
          {
            foreach (CatalogProduct cp in catalog.Products)
            {
              if (cp.ProductId.Equals(p.Name, StringComparison.InvariantCultureIgnoreCase))
              {
                if (!uniqueProducts.ContainsKey(p.Name))
                {
                  uniqueProducts[p.Name] = p;
                }
              }
            }
          }
        }
        products.AddRange(uniqueProducts.Values);
      }

      return products;
    }

    #endregion

    /// <summary>
    /// Repaints only the checkbox glyph of a row, using the same vertical centering as DrawNode:
    /// with ItemHeight 20 and a 13-pixel glyph, (20 − 13) / 2 gives an offset of 3.
    /// </summary>
    private void InvalidateCheckbox(TreeNode child)
    {
      Rectangle r = new Rectangle();
      r.Location = new Point(checkBoxGlyphSize.Width / 2, child.Bounds.Top + (featureList.ItemHeight - checkBoxGlyphSize.Height) / 2);
      r.Size = checkBoxGlyphSize;
      featureList.Invalidate(r);
    }

    /// <summary>
    /// Finds the row of the mutually excluded product by walking visible nodes from the first one,
    /// then repaints it so its enabled or disabled look follows this product's new state. node.Tag
    /// must be a Product.
    /// </summary>
    private void InvalidateExclusions(TreeNode node)
    {
      Product p = node.Tag as Product;
      if (p.MutualExcludedProduct != null)
      {
        for (TreeNode cn = featureList.Nodes[0]; cn != null; cn = cn.NextVisibleNode)
        {
          if (cn.Tag == p.MutualExcludedProduct)
          {
            Rectangle r = cn.Bounds;
            // Moves the rectangle to x = 0 and widens it past its old right edge by Indent, so the
            // checkbox area left of the text is covered. For example, Left 20, Width 100 and
            // Indent 19 give X 0 and Width 139.
            r.Width += r.Left + featureList.Indent;
            r.X = 0;
            featureList.Invalidate(r);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Paints the whole control.
    /// </summary>
    /// <param name="e">Standard paint event parameters</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // paint header
      if (e.ClipRectangle.Top < HEADER_HEIGHT)
        PaintHeader(e.Graphics);
    }

    //Painting

    /// <summary>
    /// Paints the header above the list of features.
    /// </summary>
    /// <param name="g">Graphics object</param>
    private void PaintHeader(Graphics g)
    {
      using (Brush white = new SolidBrush(Color.White))
      using (Brush black = new SolidBrush(Color.Black))
      using (Brush lightGray = new SolidBrush(Color.LightGray))
      {
        // The band is drawn even when nothing is selected, so the header area is never left
        // unpainted.
        g.FillRectangle(lightGray, 0, 0, Width, HEADER_HEIGHT);
      }

      if (SelectedObject == null) return;

      // The icon is drawn at its native pixel size at (6, 6), and the title text starts at x = 50,
      // to the right of it.
      Image icon = SelectedObject.LargeIcon;
      if (icon != null)
        g.DrawImage(SelectedObject.LargeIcon,
            new Rectangle(6, 6, icon.Width, icon.Height),
            new Rectangle(0, 0, icon.Width, icon.Height),
            GraphicsUnit.Pixel);
      using (Brush white = new SolidBrush(Color.White))
      using (Brush black = new SolidBrush(Color.Black))
      {
        // Relies on the fonts created in FeatureBox_Load. The title is drawn in white and then in
        // black one pixel up and left, which leaves a light edge below and to the right.
        Point point = new Point(50, 10);
        g.DrawString(SelectedObject.Title, largeFont, white, point);
        point.Offset(-1, -1);
        g.DrawString(SelectedObject.Title, largeFont, black, point);
        point = new Point(50, 24);
        g.DrawString(SelectedObject.Description, smallFont, black, point);
      }

    }

    /// <summary>
    /// Paints nodes in the list of features.
    /// </summary>
    /// <param name="sender">The tree view that raised the event</param>
    /// <param name="e">Standard draw node event parameters</param>
    private void featureList_DrawNode(object sender, DrawTreeNodeEventArgs e)
    {
      // Rows with no visible area are skipped, so nothing is measured or drawn for them.
      if (e.Bounds.Width <= 0 || e.Bounds.Height <= 0) return;

      bool drawOverlay = false;
      bool shouldDrawWarning = false;
      CheckBoxState state = CheckBoxState.UncheckedNormal;
      Product product = e.Node.Tag as Product;

      if (product != null)
      {
        // This is a Product node.
        state = product.Installed ?
                 CheckBoxState.CheckedDisabled :
                 product.ProposedInstalled ?
                 CheckBoxState.CheckedNormal :
                 CheckBoxState.UncheckedNormal;

        // A pending manual requirement overrides a proposed check: the box becomes disabled, and a
        // warning icon plus an asterisk replace the glyph.
        if (state != CheckBoxState.CheckedDisabled)
        {
          if (product.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
          {
            state = CheckBoxState.UncheckedDisabled;
            shouldDrawWarning = true;
          }
        }

        // Only a still-selectable product is disabled by its mutually excluded product, so an
        // installed or already-blocked row keeps its state.
        if (state == CheckBoxState.UncheckedNormal)
        {
          Product mutexcludedProduct = product.MutualExcludedProduct;
          if (mutexcludedProduct != null)
          {
            if (mutexcludedProduct.Installed || mutexcludedProduct.ProposedInstalled)
            {
              state = CheckBoxState.UncheckedDisabled;
            }
          }
          if (product.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
          {
            state = CheckBoxState.UncheckedDisabled;
            shouldDrawWarning = true;
          }
        }
      }
      else
      {
        // This is a feature node.
        ProductFeature feature = e.Node.Tag as ProductFeature;
        // A proposed feature shows checked. An unproposed, installed feature gets the removal
        // overlay, which marks it for removal. A feature whose parent is not a Product keeps the
        // default unchecked state.
        if(feature.ProposedInstalled)
          state = CheckBoxState.CheckedNormal;
        else if(feature.Parent is Product)
        {
          product = feature.Parent as Product;
          if (product.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
          {
            state = CheckBoxState.UncheckedDisabled;
            shouldDrawWarning = true;
          }
          else
          {
            state = CheckBoxState.UncheckedNormal;
            drawOverlay = feature.Installed;
          }
        }
      }

      // Measured once, using whichever state the first row drawn has; all later rows reuse that
      // glyph size.
      if (checkBoxGlyphSize.IsEmpty)
        checkBoxGlyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, state);

      Point point = new Point(e.Bounds.Left + checkBoxGlyphSize.Width / 2,
                                       e.Bounds.Top + (featureList.ItemHeight - checkBoxGlyphSize.Height) / 2);


      // The warning icon is drawn at the same point as the checkbox and takes its place.
      if (!shouldDrawWarning)
      {
        CheckBoxRenderer.DrawCheckBox(e.Graphics, point, state);
      }


      if (drawOverlay)
      {
        e.Graphics.DrawImageUnscaled(Properties.Resources.FeatureRemoveOverlay, point);
      }

      if (shouldDrawWarning)
      {
        e.Graphics.DrawImageUnscaled(Properties.Resources.warning_small, point);
      }

      // Text starts two glyph widths from the row's left edge, so with a 13-pixel glyph it starts
      // 26 pixels in, and it is centered in ItemHeight.
      Point textLocation = new Point(e.Bounds.X + checkBoxGlyphSize.Width * 2,
                                     e.Bounds.Y + (featureList.ItemHeight - featureList.Font.Height) / 2);
      // Disabled rows without a warning (blocked by exclusion) show gray struck-out text; rows
      // with a warning show gray text with an asterisk; all other rows show black text.
      if (state == CheckBoxState.UncheckedDisabled)
      {
        if (!shouldDrawWarning)
        {
          using (Font f = new Font(featureList.Font, FontStyle.Strikeout))
          using (Brush b = new SolidBrush(Color.Gray))
          {
            e.Graphics.DrawString(shouldDrawWarning ? e.Node.Text + "*" : e.Node.Text, f, b, textLocation);
          }
        }
        else
        {
          using (Brush b = new SolidBrush(Color.Gray))
          {
            e.Graphics.DrawString(e.Node.Text + "*", featureList.Font, b, textLocation);
          }
        }
      }
      else
      {
        using (Brush b = new SolidBrush(Color.Black))
        {
          e.Graphics.DrawString(shouldDrawWarning ? e.Node.Text + "*" : e.Node.Text, featureList.Font, b, textLocation);
        }
      }
    }

    private void featureList_AfterCheck(object sender, TreeViewEventArgs e)
    {
      Product p = e.Node.Tag as Product;
      if (p != null)
      {
        // Installed products cannot be toggled here; their checkbox is drawn as checked and
        // disabled.
        if (p.Installed) return;

        // The proposal is toggled from the model, not from e.Node.Checked, and a pending manual
        // requirement always forces it to false. Every feature of the product then follows the
        // product's new value.
        p.ProposedInstalled = !p.GetProductRequirements().Any(r => r.IsPendingManualInstallation) && !p.ProposedInstalled;
        List<ProductFeature> pfs = p.GetProductFeatures();
        foreach (ProductFeature pf in pfs)
        {
          pf.ProposedInstalled = !p.GetProductRequirements().Any(r => r.IsPendingManualInstallation) && p.ProposedInstalled;
        }

        InvalidateCheckbox(e.Node);
        InvalidateExclusions(e.Node);
      }
      else
      {
        //only supporting 2 levels of nodes for now
        ProductFeature feature = e.Node.Tag as ProductFeature;
        // For a feature, a pending requirement on its parent product forces false; otherwise the
        // proposal is simply toggled.
        if (feature.Parent is Product)
        {
          feature.ProposedInstalled = !((feature.Parent as Product).GetProductRequirements().Any(r => r.IsPendingManualInstallation)) && !feature.ProposedInstalled;
        }
        else
          feature.ProposedInstalled = !feature.ProposedInstalled;

        //now unselect the parent if needed
        ProductElement pe = feature;
        // Climbs the Parent chain to the nearest Product. If there is none, pe ends as null and
        // the parent step is skipped.
        while (pe != null)
        {
          pe = pe.Parent;
          if (pe is Product) break;
        }

        if (pe is Product)
        {
          Product parentProduct = pe as Product;
          bool foundCheckeditem = false;
          // Every node here is taken to be a feature, which holds because feature nodes are only
          // built while a Product is selected. The product, and its hidden Display "0" features,
          // end up proposed when at least one listed feature is. Unchecking the last checked
          // feature therefore drops the product and its hidden features.
          foreach (TreeNode node in featureList.Nodes)
          {
            foundCheckeditem |= (node.Tag as ProductFeature).ProposedInstalled;
          }
          foreach (ProductFeature pf in parentProduct.GetProductFeatures())
          {
            if (pf.Display == "0")
            {
              pf.ProposedInstalled = parentProduct.GetProductRequirements().Any(r => r.IsPendingManualInstallation) ? false : foundCheckeditem;
            }
          }
          parentProduct.ProposedInstalled = parentProduct.GetProductRequirements().Any(r => r.IsPendingManualInstallation) ? false : foundCheckeditem;
        }

        // Several rows can change at once, so the whole list is repainted.
        featureList.Invalidate();
      }

      // p is the product for a product row and null for a feature row, and is passed on as is.
      if (FeatureTree != null)
      {
        FeatureTree.Invalidate();
        FeatureTree.InstallationProposalChanged(p);
      }

    }

    /// <summary>
    /// Another view changed a proposal, and states are drawn from the model, so a repaint is
    /// enough.
    /// </summary>
    void featureTreeview_ProductInstallationProposalChanged(object sender, FeatureTreeView.ProductChangedEventArgs e)
    {
      featureList.Invalidate();
    }

    #region Event handlers

    /// <summary>
    /// A feature row is judged by its direct parent product. Cancelling here stops AfterCheck from
    /// running, so blocked or pending-requirement items never change their proposal. Features whose
    /// parent is not a Product are never cancelled.
    /// </summary>
    private void featureList_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      //find the product node
      Product p = null;
      if (e.Node.Tag is Product)
        p = e.Node.Tag as Product;
      else if (e.Node.Tag is ProductFeature)
        p = (e.Node.Tag as ProductFeature).Parent as Product;

      if (p != null)
      {
        e.Cancel = (p.MutualExcludedProduct != null && (p.MutualExcludedProduct.Installed || p.MutualExcludedProduct.ProposedInstalled)) ||
                    p.GetProductRequirements().Any(r => r.IsPendingManualInstallation);
      }
    }

    #endregion

    private void FeatureBox_Load(object sender, EventArgs e)
    {
      // Away from 96 DPI, fonts are scaled through Utilities and the row height is fixed at 20. At
      // 96 DPI the large font is a bold copy, and the small font is 85% of the size in points, for
      // example 8.25 × 0.85 ≈ 7.01.
      if (Utilities.CurrentDPI != 96)
      {
        largeFont = new Font(Font.FontFamily, Utilities.ScaleTo(Font.Size, Utilities.CurrentDPI), FontStyle.Bold, Font.Unit);
        smallFont = new Font(Font.FontFamily, Utilities.ScaleTo(Font.SizeInPoints * 0.85f, Utilities.CurrentDPI), FontStyle.Regular, Font.Unit);
        Utilities.MakeFontsNonAmbient(this);
        Utilities.ScaleControlFont(this);
        featureList.ItemHeight = 20;
      }
      else
      {
        largeFont = new Font(Font, FontStyle.Bold);
        smallFont = new Font(Font.FontFamily, (float)(Font.SizeInPoints * 0.85));
      }
    }

    private void featureList_MouseMove(object sender, MouseEventArgs e)
    {
      TreeNode current = featureList.GetNodeAt(e.Location);

      // Nothing happens while the pointer stays over the same node, or over empty space it was
      // already over.
      if (current == nodeForToolTip) return;

      if (current != null)
      {
        itemToolTip.Hide(featureList);
        lastToolTipSeen = DateTime.Now.Subtract(TimeSpan.FromHours(1)); //force the tooltip to activate initially
      }
      nodeForToolTip = current;
      if (current != null)
      {
        // The one-hour backdating above makes this pass for any newly entered node: 3,600,000 −
        // 10,000 (AutoPopDelay) = 3,590,000 ms, far above the 100 ms ReshowDelay.
        if ((DateTime.Now - lastToolTipSeen).TotalMilliseconds - itemToolTip.AutoPopDelay < itemToolTip.ReshowDelay) return;

        // Only product rows get tooltips. Leaving the rows for empty space does not hide a shown
        // tooltip.
        Product p = current.Tag as Product;
        if (p == null) return;
        Product mutex = p.MutualExcludedProduct;
        // Only a proposed, not installed, excluded product triggers this message, which is shown
        // just below the row.
        if (mutex != null && mutex.ProposedInstalled)
        {
          lastToolTipSeen = DateTime.Now;
          Point pt = current.Bounds.Location;
          pt.Offset(0, current.Bounds.Height);
          itemToolTip.Show(String.Format(Properties.Resources.TooltipProductCannotBeInstalled, mutex.TitleWithVersionAndArchitecture), featureList, pt, itemToolTip.AutoPopDelay);
        }
        else if (p.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
        {
          lastToolTipSeen = DateTime.Now;
          Point pt = current.Bounds.Location;
          pt.Offset(-300, current.Bounds.Height);  //Offset left so user can see full instructions!
          // The description comes from the first requirement still pending manual installation.
          string descr = p.GetProductRequirements().Find(re => re.IsPendingManualInstallation).Description;
          itemToolTip.Show(String.Format(Properties.Resources.RequirementsCheckManualTooltip, current.Text, descr), featureList, pt, itemToolTip.AutoPopDelay);
        }
      }
    }

    private void featureList_MouseLeave(object sender, EventArgs e)
    {
      // Hides the tooltip only when the cursor really is outside the list's client area, so a
      // leave event raised while the pointer is still inside keeps it.
      Point mousePos = Cursor.Position;
      Point relativePos = featureList.PointToClient(mousePos);
      if (!featureList.ClientRectangle.Contains(relativePos))
        itemToolTip.Hide(featureList);
    }
  }
}
