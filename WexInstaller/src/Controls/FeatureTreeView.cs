/*
 * Draws an owner-painted tree of product categories and their products. Each row shows a checkbox
 * or warning image, an icon, the text and, for categories that have products, a plus/minus image.
 * Checkbox states are not stored on the nodes; each paint derives them from the Installed and
 * ProposedInstalled flags of Product and ProductFeature objects. Clicks are hit-tested by hand
 * using CBGlyphSize, CurrentWidth and PlusMinusSize, which are only filled in by painting, so a
 * click before the first paint sees empty rectangles. A checkbox click rewrites the proposal flags
 * through SwitchStateForNode and SwitchStateForProduct, raises ProductInstallationProposalChanged
 * and repaints only the affected regions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using WexInstaller.Properties;
using MySQL.Utilities.SysUtils;
using WexInstaller.Core;

namespace WexInstaller.Controls
{
  class FeatureTreeView : TreeView
  {
    private SolidBrush grayBrush = new SolidBrush(Color.WhiteSmoke);
    private Size PlusMinusSize { get; set; }
    /// <summary>
    /// Set from the first checkbox drawn and reused by click hit-testing and InvalidateCheckbox; it
    /// stays empty until a node has been painted.
    /// </summary>
    private Size CBGlyphSize;
    /// <summary>
    /// Width of the last painted node's bounds; the plus/minus click area is placed 25 pixels in
    /// from it.
    /// </summary>
    private int CurrentWidth { get; set; }
    /// <summary>
    /// Used by DrawState to draw icons of unchecked-disabled nodes in gray.
    /// </summary>
    private ColorMatrix grayScaleMatrix;
    private TreeNode nodeForToolTip;
    private ToolTip itemToolTip;
    /// <summary>
    /// Used with the tooltip's AutoPopDelay and ReshowDelay to throttle how often OnMouseMove shows
    /// a tip.
    /// </summary>
    private DateTime lastToolTipSeen = DateTime.Now;
    /// <summary>
    /// When this is Any, product text includes the architecture as well as the version.
    /// </summary>
    public CatalogArchitecture Architecture { get; set; }
    public FeatureTreeView()
    {
      // Each output R, G and B becomes 0.3R + 0.59G + 0.11B while alpha passes through, so pure
      // red (255,0,0) becomes about (77,77,77).
      float[][] colorMatrixElements = { 
         new float[] {  0.3f,  0.3f,  0.3f, 0, 0},
         new float[] {  0.59f,  0.59f,  0.59f, 0, 0},
         new float[] {  0.11f,  0.11f,  0.11f, 0, 0},
         new float[] {     0,     0,     0, 1, 0},
         new float[] {     0,     0,     0, 0, 1}};
      grayScaleMatrix = new ColorMatrix(colorMatrixElements);

      // OwnerDrawAll leaves the whole row to OnDrawNode; Opaque with AllPaintingInWmPaint skips
      // background erasing, so DrawBackground must fill every row.
      DrawMode = TreeViewDrawMode.OwnerDrawAll;
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.Opaque, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      UpdateStyles();
      itemToolTip = new ToolTip();
      itemToolTip.ToolTipIcon = ToolTipIcon.Warning;
      itemToolTip.ToolTipTitle = "MySQL Installer";
    }

    public class ProductChangedEventArgs : EventArgs
    {
      public ProductChangedEventArgs(Product product)
      {
        Product = product;
      }

      public Product Product { get; set; }
    }

    /// <summary>
    /// Other methods tell categories from products only by Tag type, so every node Tag must be a
    /// ProductCategory or a Product.
    /// </summary>
    public TreeNode AddCategory(ProductCategory category)
    {
      TreeNode node = Nodes.Add(category.Title);
      node.ToolTipText = category.Description;
      node.Tag = category;
      return node;
    }

    public void AddProduct(Product product, TreeNode parentNode)
    {
      bool showExtraInfo = Architecture == CatalogArchitecture.Any;
      string text = showExtraInfo ? product.TitleWithVersionAndArchitecture : product.TitleWithVersion;
      TreeNode node = new TreeNode(text);
      node.ToolTipText = product.Description;
      node.Tag = product;
      // A null parent adds the product as a root node.
      if (parentNode == null)
        Nodes.Add(node);
      else
        parentNode.Nodes.Add(node);
    }

    /// <summary>
    /// Handles a checkbox click: a category applies one decision to all its products, while a
    /// product toggles on its own and repaints its parent category's checkbox.
    /// </summary>
    private void SwitchStateForNode(TreeNode node)
    {
      // If the node is a category then all children matter. Otherwise only this node's state matters.
      if (node.Tag is ProductCategory)
      {
        // Toggle state for all child items.
        CheckBoxState state = GetNodeCheckboxState(node);
        // This is true only for a mixed category, which forces every product on. For a fully
        // checked or unchecked category, false makes each product toggle itself. Example: all
        // children checked gives false, and each product flips off.
        bool newState = state == CheckBoxState.MixedNormal || state == CheckBoxState.MixedDisabled;
        foreach (TreeNode childNode in node.Nodes)
        {
          Product product = childNode.Tag as Product;
          // A product with a pending manual requirement keeps the category short of checked, so
          // the other products are turned on. Assumes every child Tag is a Product.
          if (product.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
            newState = true;
        }
        foreach (TreeNode childNode in node.Nodes)
        {
          SwitchStateForProduct(childNode.Tag as Product, newState);
          // Children of a collapsed category are not visible, so they are repainted only when
          // expanded; the caller repaints the category's own checkbox.
          if (node.IsExpanded)
          {
            InvalidateCheckbox(childNode);
            InvalidateExclusions(childNode);
          }
        }
      }
      else
      {
        // Passing false means toggle: SwitchStateForProduct derives the new state from the current
        // one.
        SwitchStateForProduct(node.Tag as Product, false);
        InvalidateExclusions(node);
        if (node.Parent != null)
          InvalidateCheckbox(node.Parent);
      }
    }

    /// <summary>
    /// Called from 2 places: When a specific product is selected and when a category is selected
    /// When a clicked item is not a category, this method will invoke logic to update ProposedInstall
    /// flags for all Products and ProductFeatures underneath the product
    /// </summary>
    /// <param name="p">
    /// When being invoked from catgory selction this is a provided child Product node
    /// When being invoked from specific product select this is the selected Product
    /// </param>
    /// <param name="forceInstall">Forces a product to install, used by category selection logic</param>
    private void SwitchStateForProduct(Product p, bool forceInstall)
    {
      // A product blocked by an installed or proposed excluded product, or by a pending manual
      // requirement, is left untouched and raises no event.
      bool hasManualRequirement = p.GetProductRequirements().Any(r => r.IsPendingManualInstallation);
      // Check if mutually exclusive node has been checked and abort logic if it has
      if ((p.MutualExcludedProduct != null && (p.MutualExcludedProduct.Installed || p.MutualExcludedProduct.ProposedInstalled))
          || hasManualRequirement)
        return;

      List<ProductFeature> features = p.GetAllProductFeatures();
      bool newState;
      if (forceInstall)
        newState = true;
      else if (features.Count == 0)
        newState = !p.ProposedInstalled;
      else
      {

        // Disabled states are mapped to enabled ones so installed features don't change the
        // direction. Unchecked or partial means turn on, and all checked means turn off. Example:
        // 2 of 3 features proposed gives MixedNormal, so newState is true.
        CheckBoxState productFeatureState = GetEnabledEquivalent(GetStateFromFeatureList(features));

        newState = (productFeatureState == CheckBoxState.UncheckedNormal || productFeatureState == CheckBoxState.MixedNormal);
      }

      // If the product is already installed then don't change any of these states.
      if (!p.Installed)
        p.ProposedInstalled = (!p.GetProductRequirements().Any(r => r.IsPendingManualInstallation)) ? newState : false;

      // Go through all features (maybe be directly in the product or under a parent)
      // and check if feature has been proposed for install
      foreach (ProductFeature feature in features)
      {
        // Installed features keep their flags.
        if (!feature.Installed)
        {
          // If parent node(s) of a feature require manual post installation proposed is false
          if (feature.Parent is Product)
          {
            feature.ProposedInstalled = 
              (!(feature.Parent as Product).GetProductRequirements().Any(r => r.IsPendingManualInstallation)) ? newState : false;
          }
          else
            feature.ProposedInstalled = newState;
        }
      }

      // Raised whenever the early return above was not taken, even if no flag actually changed.
      OnProductInstallationProposalChanged(p);
    }

    /// <summary>
    /// Maps each Disabled state to its Normal counterpart and returns other states unchanged.
    /// </summary>
    private CheckBoxState GetEnabledEquivalent(CheckBoxState state)
    {
      switch (state)
      {
        case CheckBoxState.CheckedDisabled: return CheckBoxState.CheckedNormal;
        case CheckBoxState.MixedDisabled: return CheckBoxState.MixedNormal;
        case CheckBoxState.UncheckedDisabled: return CheckBoxState.UncheckedNormal;
      }
      return state;
    }

    private bool IsDisabled(CheckBoxState state)
    {
      switch (state)
      {
        case CheckBoxState.CheckedDisabled: return true;
        case CheckBoxState.MixedDisabled: return true;
        case CheckBoxState.UncheckedDisabled: return true;
      }
      return false;
    }

    /// <summary>
    /// A product node takes its own state. A category takes the state its children share, or Mixed
    /// as soon as two children disagree.
    /// </summary>
    private CheckBoxState GetNodeCheckboxState(TreeNode node)
    {
      // UncheckedDisabled doubles as "nothing taken yet", so an empty category stays
      // UncheckedDisabled and an UncheckedDisabled child is replaced by the next child's state.
      // Example: Checked, Checked gives CheckedNormal, and CheckedDisabled then UncheckedNormal
      // gives MixedDisabled.
      CheckBoxState retval = CheckBoxState.UncheckedDisabled;

      if (node.Tag is Product)
      {
        retval = GetStateForProduct(node.Tag as Product);
      }
      else
      {
        // If the node is a category then all children matter.
        bool hasDisabled = false;
        foreach (TreeNode childNode in node.Nodes)
        {
          CheckBoxState state = GetStateForProduct(childNode.Tag as Product);
          if (state == CheckBoxState.CheckedDisabled || state == CheckBoxState.MixedDisabled)
            hasDisabled = true;

          if (retval == CheckBoxState.UncheckedDisabled)
          {
            retval = state;
          }
          else if (GetEnabledEquivalent(retval) != GetEnabledEquivalent(state))
          {
            // The scan stops at the first disagreement, so hasDisabled covers only the children
            // seen up to that point.
            retval = hasDisabled ? CheckBoxState.MixedDisabled : CheckBoxState.MixedNormal;
            break;
          }
        }
      }
      return retval;
    }

    private CheckBoxState GetStateForProduct(Product p)
    {
      List<ProductFeature> features = p.GetAllProductFeatures();

      CheckBoxState retval;
      // A product with features takes its state from the features; one without features that is
      // installed shows CheckedDisabled.
      if (features.Count > 0)
        retval = GetStateFromFeatureList(features);
      else if (p.ProposedInstalled || p.Installed)
        retval = p.Installed ? CheckBoxState.CheckedDisabled : CheckBoxState.CheckedNormal;
      else
        retval = CheckBoxState.UncheckedNormal;

      // Only an unchecked product becomes disabled through a mutual exclusion or a pending manual
      // requirement; a checked one keeps its state.
      if (retval == CheckBoxState.UncheckedNormal)
      {
        Product mutEx = p.MutualExcludedProduct;
        if (mutEx != null)
        {
          if (mutEx.Installed || mutEx.ProposedInstalled)
            retval = CheckBoxState.UncheckedDisabled;
        }
        if (p.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
          retval = CheckBoxState.UncheckedDisabled;
      }
      return retval;
    }

    /// <summary>
    /// Checked if every feature is proposed, Mixed if some are, otherwise Unchecked. An empty list
    /// would give CheckedNormal, but both callers handle empty lists before calling this.
    /// </summary>
    private CheckBoxState GetStateFromFeatureList(List<ProductFeature> featureList)
    {
      bool allEnabled = true;
      bool anyEnabled = false;
      bool hasInstalled = false;
      foreach (ProductFeature feature in featureList)
      {
        allEnabled &= feature.ProposedInstalled;
        anyEnabled |= feature.ProposedInstalled;
        hasInstalled |= feature.Installed;
      }
      CheckBoxState state = CheckBoxState.UncheckedNormal;
      if (allEnabled)
        state = CheckBoxState.CheckedNormal;
      else if (anyEnabled)
        state = CheckBoxState.MixedNormal;

      // In CheckBoxState each Disabled value lies three after its Normal one, so CheckedNormal
      // becomes CheckedDisabled and MixedNormal becomes MixedDisabled; Unchecked stays enabled
      // even when a feature is installed.
      if (hasInstalled && state != CheckBoxState.UncheckedNormal)
        state += 3;

      return state;
    }

    /// <summary>
    /// 15 pixels per level: a category at level 0 gets 0, and a product under it gets 15.
    /// </summary>
    private int GetOffset(TreeNode node)
    {
      return (node.Level * 15);
    }

    /// <summary>
    /// Walks up the ancestors, so a product without its own icon uses its category's icon.
    /// </summary>
    private Image GetNodeIcon(TreeNode node)
    {
      while (node != null)
      {
        ProductCategory cat = node.Tag as ProductCategory;
        if (cat != null)
          return cat.SmallIcon;

        Product product = node.Tag as Product;
        if (product.SmallIcon != null)
          return product.SmallIcon;

        node = node.Parent;
      }
      return null;
    }

    /// <summary>
    /// Uses the same position as DrawCheckbox and the click test in OnNodeMouseClick, so all three
    /// must change together.
    /// </summary>
    private void InvalidateCheckbox(TreeNode node)
    {
      int offset = GetOffset(node);

      Rectangle bounds = new Rectangle();
      bounds.Location = new Point(offset + 10, node.Bounds.Top + (ItemHeight - CBGlyphSize.Height) / 2);
      bounds.Size = CBGlyphSize;

      Invalidate(bounds);
    }

    /// <summary>
    /// The excluded product's row shows a disabled state that depends on this product, so its whole
    /// row is repainted. Only visible nodes are searched, so a hidden row is not invalidated.
    /// </summary>
    private void InvalidateExclusions(TreeNode node)
    {
      Product product = node.Tag as Product;

      if (product.MutualExcludedProduct != null)
      {
        for (TreeNode me = Nodes[0]; me != null; me = me.NextVisibleNode)
        {
          if (me.Tag == product.MutualExcludedProduct)
          {
            Rectangle bounds = me.Bounds;
            // Widening by Left and then setting X to 0 makes the rectangle run from the control's
            // left edge to the row's original right edge.
            bounds.Width += bounds.Left;
            bounds.X = 0;
            Invalidate(bounds);
            return;
          }
        }
      }
    }

    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
    {
      bool hasManualRequirement = false;
      e.DrawDefault = false;

      // Nodes that are not visible can arrive with empty bounds; drawing is skipped for them.
      if (e.Bounds.Width <= 0 || e.Bounds.Height <= 0)
        return;

      // Stored so OnNodeMouseClick can place the plus/minus click area.
      CurrentWidth = e.Bounds.Width;
      DrawBackground(e);
      Rectangle bounds = e.Bounds;
      bounds.Offset(GetOffset(e.Node), 0);

      if (e.Node.Tag is Product)
        hasManualRequirement = (e.Node.Tag as Product).GetProductRequirements().Any(re => re.IsPendingManualInstallation);
      // The returned state also decides whether the icon and text below are grayed.
      var state = DrawCheckbox(e, bounds, hasManualRequirement);

      var pc = e.Node.Tag as ProductCategory;
      // Only categories that have products get an expand/collapse image.
      if (pc != null && pc.Products.Count > 0)
      {
        DrawPlusMinus(e, bounds);
      }

      // Only UncheckedDisabled grays the icon and text; installed, checked-disabled items draw
      // normally.
      DrawState(e, bounds, state == CheckBoxState.UncheckedDisabled);
      DrawText(e, bounds, state == CheckBoxState.UncheckedDisabled, hasManualRequirement);
    }

    private CheckBoxState DrawCheckbox(DrawTreeNodeEventArgs e, Rectangle r, bool hasManualRequirement)
    {
      // Draw checkbox
      CheckBoxState state = GetNodeCheckboxState(e.Node);
      if (CBGlyphSize.IsEmpty)
        CBGlyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, state);

      // Centers the glyph vertically: with ItemHeight 20 and a 13-pixel glyph, the top is r.Top +
      // ceil(3.5) = r.Top + 4.
      int top = r.Top + (int)Math.Ceiling((ItemHeight - CBGlyphSize.Height) / 2f);
      Point p = new Point(r.Left + 10, top);
      if (hasManualRequirement)
        e.Graphics.DrawImageUnscaled(Resources.warning_small, p);
      else
        CheckBoxRenderer.DrawCheckBox(e.Graphics, p, state);
      return state;
    }

    private void DrawPlusMinus(DrawTreeNodeEventArgs e, Rectangle r)
    {
      Image plusminus = e.Node.IsExpanded ? Resources.minus_sign : Resources.plus_sign;
      if (PlusMinusSize.IsEmpty)
        PlusMinusSize = plusminus.Size;

      int top = r.Top + (int)Math.Ceiling((ItemHeight - plusminus.Height) / 2f);
      int left = r.Left + r.Width - 25;
      e.Graphics.DrawImageUnscaled(plusminus, left, top);
    }

    private void DrawText(DrawTreeNodeEventArgs e, Rectangle r, bool disabled, bool hasManualRequirement)
    {
      bool selected = ((e.State & TreeNodeStates.Selected) != 0) && Focused;
      Brush brush = disabled ? Brushes.Gray : (selected ? Brushes.White : Brushes.Black);
      // The text starts 62 pixels in, after the checkbox at 10 and the icon at 32.
      Rectangle textRect = new Rectangle(r.Left + 62, r.Top, r.Width, r.Height);
      StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
      sf.LineAlignment = StringAlignment.Center;
      sf.Trimming = StringTrimming.EllipsisCharacter;
      // Blocked items are struck through, except ones with a manual requirement, which already
      // show the warning image.
      if (disabled && !hasManualRequirement)
      {
        using (Font disabledFont = new Font(Font, FontStyle.Strikeout))
        {
          e.Graphics.DrawString(e.Node.Text, disabledFont, brush, textRect, sf);
        }
      }
      else
      {
        e.Graphics.DrawString(e.Node.Text, Font, brush, textRect, sf);
      }
      sf.Dispose();
    }

    private void DrawState(DrawTreeNodeEventArgs e, Rectangle r, bool disabled)
    {
      int left = r.Left;
      Image icon = GetNodeIcon(e.Node);
      if (icon != null)
      {
        int top = r.Top + (r.Height - icon.Height) / 2;
        if (!disabled)
        {
          e.Graphics.DrawImage(icon, left + 32, top);
        }
        else
        {
          ImageAttributes attributes = new ImageAttributes();
          attributes.SetColorMatrix(grayScaleMatrix);
          e.Graphics.DrawImage(icon, new Rectangle(left + 32, top, icon.Width, icon.Height), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, attributes);
          attributes.Dispose();
        }
      }
    }

    private void DrawBackground(DrawTreeNodeEventArgs e)
    {
      Brush brush;
      // The highlight color for a focused selection pairs with the white text chosen in DrawText.
      if ((e.State & TreeNodeStates.Selected) != 0)
      {
        if (Focused)
          brush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
        else
          brush = new SolidBrush(Color.LightGray);
      }
      else
        brush = new SolidBrush(BackColor);

      e.Graphics.FillRectangle(brush, e.Bounds);
      brush.Dispose();
    }

    protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
    {
      int offset = GetOffset(e.Node);

      Rectangle checkBoxRect = new Rectangle();
      checkBoxRect.Location = new Point(offset + 10, e.Node.Bounds.Top + (ItemHeight - CBGlyphSize.Height) / 2);
      checkBoxRect.Size = CBGlyphSize;

      Rectangle plusMinusRect = new Rectangle();
      plusMinusRect.Location = new Point(CurrentWidth - 25, e.Node.Bounds.Top + (ItemHeight - PlusMinusSize.Height) / 2);
      plusMinusRect.Size = PlusMinusSize;

        // There is no way to distinguish checkbox clicks from the rest of the node,
        // so do this manually.

      if (checkBoxRect.Contains(e.Location))
      {
        // Updates the flags first, then repaints this node's checkbox so it shows the new derived
        // state.
        SwitchStateForNode(e.Node);
        Invalidate(checkBoxRect);
      }
      else if (plusMinusRect.Contains(e.Location))
      {
        if (e.Node.IsExpanded)
          e.Node.Collapse();
        else
          e.Node.Expand();
      }

      // The base handler runs after the proposal flags have changed.
      base.OnNodeMouseClick(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      TreeNode n = GetNodeAt(e.Location); 
      // Only moving onto a different node, or off all nodes, does anything.
      if (n == nodeForToolTip)
        return;
      if (n != null)
      {
        // Entering a node hides any earlier tip and moves lastToolTipSeen an hour back, so the
        // throttle check below passes for the new node.
        itemToolTip.Hide(this);
        lastToolTipSeen = DateTime.Now.Subtract(TimeSpan.FromHours(1));
      }
      nodeForToolTip = n;

      if (n != null)
      {
        TimeSpan diff = DateTime.Now - lastToolTipSeen;
        if (diff.TotalMilliseconds - itemToolTip.AutoPopDelay < itemToolTip.ReshowDelay)
          return;

        Product product = n.Tag as Product;
        if (product != null)
        {
          Product mutEx = product.MutualExcludedProduct;
          // The exclusion tip appears only when the other product is proposed, not merely
          // installed.
          if (mutEx != null && mutEx.ProposedInstalled)
          {
            lastToolTipSeen = DateTime.Now;
            Point location = n.Bounds.Location;
            location.Offset(0, n.Bounds.Height);
            itemToolTip.Show(String.Format(Resources.TooltipProductCannotBeInstalled, mutEx.TitleWithVersionAndArchitecture), 
              this, location, itemToolTip.AutoPopDelay);
            return;
          }

          if (product.GetProductRequirements().Any(r => r.IsPendingManualInstallation))
          {
            lastToolTipSeen = DateTime.Now;
            Point location = n.Bounds.Location;
            location.Offset(-100, n.Bounds.Height);
            // The tip uses the description of the first pending manual requirement and is shown
            // 100 pixels to the left of the node.
            string tipText = product.GetProductRequirements().Find(re => re.IsPendingManualInstallation).Description;            
            itemToolTip.Show(String.Format(Resources.RequirementsCheckManualTooltip, n.Text, tipText),
              this, location, itemToolTip.AutoPopDelay);
          }
        }
      }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      // The tip is hidden only when the pointer is really outside the client area, so a leave
      // event with the pointer still inside keeps it.
      Point mousePosition = Control.MousePosition;
      Point	locationOnForm = this.PointToClient( mousePosition );

      if (!this.ClientRectangle.Contains(locationOnForm))
      {
        itemToolTip.Hide(this);
      }
    }

    public event EventHandler<ProductChangedEventArgs> ProductInstallationProposalChanged;
    protected internal void OnProductInstallationProposalChanged(Product product)
    {
      if (ProductInstallationProposalChanged != null)
      {
        ProductChangedEventArgs args = new ProductChangedEventArgs(product);
        ProductInstallationProposalChanged(this, args);
      }
    }

    /// <summary>
    /// Lets outside code raise the event for a product whose proposal was changed elsewhere.
    /// </summary>
    public void InstallationProposalChanged(Product product)
    {
      OnProductInstallationProposalChanged(product);
    }
  }
}
