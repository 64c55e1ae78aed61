/*
 * A wizard page where the user picks a setup type and sets the installation and data folders. On
 * first activation it builds one radio button and one description label per setup type in the
 * active catalog, then clicks the first button. Each click proposes products for that type (unless
 * it is custom), reloads the paths from the chosen products, shows or hides the data path
 * controls, and checks the paths. DoSanityChecks sets nextOk and calls SignalChange. Next pushes
 * the data folder to the server's controller and the installation folder to the products. The
 * page's fields keep the selected type, the server product and the default and current paths
 * between these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using WexInstaller.Core;

namespace WexInstaller
{
  public class InstallType : InstallerPanel
  {
    /// <summary>
    /// Stays null until the first radio button is clicked, so Activate uses null to tell whether
    /// the buttons still need to be built.
    /// </summary>
    private SetupType currentType;
    /// <summary>
    /// Set once from the first non-empty DeterminePaths result and read back by RestoreClick.
    /// </summary>
    private string defaultInstallationPath = "";
    private string defaultDataPath = "";
    private string currentInstallationPath = "";
    private string currentDataPath = "";
    /// <summary>
    /// DeterminePaths assigns this only when it finds a server product, so a server found in an
    /// earlier call is kept.
    /// </summary>
    private Product server;

    private IContainer components;
    private RichTextBox setupTypeDescription;
    private Label setupTypeDescriptionLabel;
    private FlowLayoutPanel setupTypePanel;
    private Panel panel1;
    private PictureBox pictureBox3;
    private Button installPathBrowseButton;
    private Label installPathWarningLabel;
    private PictureBox installPathWarningSign;
    private TableLayoutPanel pathsPanel;
    private Label installPathLabel;
    private Label dataPathLabel;
    private Button dataPathBrowseButton;
    private TextBox dataPathEdit;
    private Label dataPathWarningLabel;
    private PictureBox dataPathWarningSign;
    private PictureBox dataPathRevertBox;
    private PictureBox pictureBox5;
    private ToolTip toolTip1;
    public TextBox installPathEdit;

    public InstallType()
    {
      InitializeComponent();
      Caption = Properties.Resources.InstallTypeCaption;
      // Starts true. DoSanityChecks recomputes it on every click, path edit, browse and restore.
      nextOk = true;
    }

    public override void Activate()
    {
      base.Activate();

      // Runs before the buttons exist, so the path fields are filled even when the first click
      // below skips DeterminePaths for a custom type.
      DeterminePaths();

      // Radio buttons are built only on first activation. Coming back to this page keeps the
      // earlier choice.
      if (currentType == null)
      {
        int tabIndex = 0;
        // Each setup type adds a radio button and then a label, so the panel's controls alternate
        // between the two and Controls[0] is the first radio button.
        foreach (SetupType setupType in ProductManager.ActiveCatalog.SetupTypes)
        {
          RadioButton setupTypeRadioButton = new RadioButton();
          setupTypeRadioButton.AutoSize = true;
          // Only the radio buttons get tab indexes: 0, 1, 2, and so on.
          setupTypeRadioButton.TabIndex = tabIndex++;
          setupTypeRadioButton.TabStop = true;
          setupTypeRadioButton.UseVisualStyleBackColor = true;
          setupTypeRadioButton.Text = setupType.Name;
          // setupTypeClicked reads the SetupType back from Tag.
          setupTypeRadioButton.Tag = setupType;
          // Fonts for controls built at runtime are scaled to the current DPI here.
          setupTypeRadioButton.Font = new Font(Font.Name, Utilities.ScaleTo(9f, Utilities.CurrentDPI), FontStyle.Bold);
          setupTypeRadioButton.ForeColor = Color.FromArgb(102, 102, 102);
          setupTypeRadioButton.Click += setupTypeClicked;
          setupTypePanel.Controls.Add(setupTypeRadioButton);

          Label label = new Label();
          label.Text = setupType.ShortDescription;
          label.AutoSize = true;
          // Indents the description 16 pixels under its button and leaves an 18-pixel gap before
          // the next type.
          label.Padding = new Padding(16, 0, 0, 18);
          label.Font = new Font(Font.Name, Utilities.ScaleTo(8f, Utilities.CurrentDPI), FontStyle.Regular);
          label.ForeColor = Color.FromArgb(102, 102, 102);
          setupTypePanel.Controls.Add(label);
        }
        (setupTypePanel.Controls[0] as RadioButton).PerformClick();
        setupTypePanel.Controls[0].Focus();
      }

      NextButton.Text = Properties.Resources.NextButtonDefaultText;
    }

    public override bool Next()
    {
      // The data folder is pushed to the server controller only when the field was shown.
      if (dataPathEdit.Visible && server != null && server.Controller is ServerProductConfigurationController)
      {
        (server.Controller as ServerProductConfigurationController).DataDir = dataPathEdit.Text.Trim();
        (server.Controller as ServerProductConfigurationController).Initialize(false);
      }

      // Every product gets the same installation path.
      if (ProductManager.ActiveCatalog != null)
      {
        // With a catalog, only the products it references get the path. Without one, every product
        // in ProductManager.Products gets it, installed or not.
        foreach (CatalogProduct catalogProduct in ProductManager.ActiveCatalog.Products)
        {
          catalogProduct.ReferencedProduct.InstallationPath = installPathEdit.Text.Trim();
        }
      }
      else
      {
        foreach (Product product in ProductManager.Products)
        {
          product.InstallationPath = installPathEdit.Text.Trim();
        }
      }
      // Runs after both paths are stored, so the base step sees the final values.
      return base.Next();
    }

    /// <summary>
    /// Order of preference is the server product's paths, then the first other proposed product's
    /// installation path, then Program Files plus "MySQL". For example, "C:\Program Files" becomes
    /// "C:\Program Files\MySQL".
    /// </summary>
    private void DeterminePaths()
    {
      Product otherProduct = null;
      if (ProductManager.ActiveCatalog != null)
      {
        // With a catalog, the first server product wins whether or not it is proposed.
        foreach (CatalogProduct catalogProduct in ProductManager.ActiveCatalog.Products)
        {
          if (catalogProduct.ReferencedProduct.IsServerProduct)
          {
            server = catalogProduct.ReferencedProduct;
            break;
          }
        }
      }
      else
      {
        // Without a catalog, only products proposed and not yet installed count. A server anywhere
        // in the list wins over an earlier non-server product.
        foreach (Product product in ProductManager.Products)
        {
          if (!product.Installed && product.ProposedInstalled)
          {
            if (product.IsServerProduct)
            {
              server = product;
              break;
            }
            else if (otherProduct == null)
            {
              otherProduct = product;
            }
          }
        }
      }

      if (server != null)
      {
        currentInstallationPath = server.InstallationPath;
        if (server.Controller is ServerProductConfigurationController)
        {
          // Without this controller type, currentDataPath keeps the value it had before.
          currentDataPath = (server.Controller as ServerProductConfigurationController).DataDir;
        }
      }
      else if (otherProduct != null)
      {
        currentInstallationPath = otherProduct.InstallationPath;
      }
      else
      {
        currentInstallationPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
          Path.DirectorySeparatorChar + "MySQL";
      }

      // Defaults are captured from the first non-empty result only. Later setup-type changes move
      // the current paths, but Restore still returns to those first values.
      if (String.IsNullOrEmpty(defaultInstallationPath))
      {
        defaultInstallationPath = currentInstallationPath;
      }
      if (String.IsNullOrEmpty(defaultDataPath))
      {
        defaultDataPath = currentDataPath;
      }

      // Setting Text raises TextChanged, and through pathChanged DoSanityChecks runs whenever the
      // text actually changes.
      installPathEdit.Text = currentInstallationPath;
      dataPathEdit.Text = currentDataPath;
    }

    private void SelectProductsForSetupType()
    {
      Debug.Assert(currentType != null);
      // If type is "Custom", no selections were changed yet.
      if (!currentType.IsCustom)
      {
        // Includes is evaluated against the default catalog, so it becomes active before proposals
        // change.
        ProductManager.ActiveCatalog = ProductManager.DefaultCatalog;

        // First, unselect everything so the type selection can start from a definitive state.
        foreach (Product product in ProductManager.Products)
        {
          // Installed products keep their current proposal.
          if (!product.Installed)
          {
            SetProductInstallationProposal(product, false);
          }
        }

        // Then select according to the selected type.
        foreach (CatalogProduct product in ProductManager.ActiveCatalog.Products)
        {
          // Catalog products that the type does not include are set to false again. Products
          // outside the catalog stay at false from the loop above.
          SetProductInstallationProposal(product.ReferencedProduct, currentType.Includes(product));
        }
      }
    }

    private void SetProductInstallationProposal(Product product, bool propose)
    {
      // A product has an installation proposal only if none of its requirements are pending manual installation.

      // The madness here is to get around the "delay selection until install" problem.
      product.ProposedInstalled = product.GetProductRequirements().Any(r => r.IsPendingManualInstallation) ? false : propose;

      // Every feature in the list is set, whatever its depth. Only the Parent check below decides
      // between the two rules.
      List<ProductFeature> features = product.GetProductFeatures();

      foreach (ProductFeature feature in features)
      {
        // Determine if this is a top level feature (i.e. of the product) or a second level feature below another one.
        if (feature.Parent is Product)
        {
          // Top-level features follow their product's pending-requirement check. Nested features
          // take the requested value even when the product itself was forced to false.
          feature.ProposedInstalled = (feature.Parent as Product).GetProductRequirements().Any(r => r.IsPendingManualInstallation) ? false : propose;
        }
        else
        {
          feature.ProposedInstalled = propose;
        }
      }
    }

    private void DoSanityChecks()
    {
      // Read once, so the data path checks follow the visibility that setupTypeClicked set before
      // calling here.
      bool dataPathVisible = dataPathEdit.Visible;
      bool pathExists = false;
      bool pathIsFullyQualified = false;

      string installationPath = installPathEdit.Text.Trim();
      try
      {
        pathExists = Directory.Exists(installationPath);
        // Requires a drive-letter path such as "C:\x" where paths have drive letters. A rooted path
        // without one, like "\x" or a UNC path, fails there. A lone "\" makes the index throw, which
        // the catch turns into a blocked Next.
        pathIsFullyQualified = Path.IsPathRooted(installationPath) && (installationPath[1] == ':' || Path.VolumeSeparatorChar == Path.DirectorySeparatorChar);
        // At this point only the installation path decides the result. An existing installation
        // folder does not block Next.
        nextOk = pathIsFullyQualified;
        if (dataPathVisible)
        {
          // Check the data directory only if it is visible.
          string dataPath = dataPathEdit.Text.Trim();
          pathExists = Directory.Exists(dataPath);
          // Only IsPathRooted is checked here, without the drive-letter test used for the
          // installation path. For example, "\data" passes here but would fail as an installation
          // path where paths have drive letters.
          pathIsFullyQualified = Path.IsPathRooted(dataPath);
          // The data path can only lower nextOk. The installation path's result stands otherwise.
          if (!pathIsFullyQualified)
            nextOk = false;

          // Data path problems are just a warning.
          dataPathWarningLabel.Visible = pathExists || !pathIsFullyQualified;
          // An existing folder "C:\data" shows the warning icon and leaves nextOk as it was. A
          // relative "data" shows the error icon and has already set nextOk to false.
          dataPathWarningSign.Visible = pathExists || !pathIsFullyQualified;
          if (!pathIsFullyQualified)
          {
            dataPathWarningLabel.Text = Properties.Resources.DataPathInvalidError;
            dataPathWarningSign.Image = Properties.Resources.error_small;
          }
          else
          {
            dataPathWarningLabel.Text = Properties.Resources.DataPathExistsWarning;
            dataPathWarningSign.Image = Properties.Resources.warning_small;
          }
        }
      }
      catch (Exception)
      {
        // Any exception from the checks above, such as the lone-"\" index case, blocks Next.
        nextOk = false;
      }

      // Reached on every path through the method, including after an exception, so the wizard is
      // told about the new nextOk each time.
      SignalChange();
    }

    private void setupTypeClicked(object sender, EventArgs e)
    {
      RadioButton button = sender as RadioButton;
      // currentType is set first because SelectProductsForSetupType asserts it is not null.
      currentType = button.Tag as SetupType;
      bool isCustom = currentType.IsCustom;

      // If type is "Custom", no selections were changed yet.
      if (!isCustom)
      {
        SelectProductsForSetupType();
        // Must follow product selection, because the paths are taken from the products just
        // proposed.
        DeterminePaths();
      }

      // The type's Name is recorded for any type, custom or not.
      ProductManager.CurrentSetupType = currentType.Name;
      setupTypeDescription.Text = currentType.LongDescription;
      var view = ParentControl as InstallWizardControl;
      Debug.Assert(view != null);
      // A custom type shows the feature selection. Any other type hides it.
      view.ShowFeatureSelection(isCustom);

      // Show the data path when the type is custom or one of the included products is a server product.
      bool showPathControls = isCustom;
      if (!isCustom)
      {
        // Uses DefaultCatalog, which SelectProductsForSetupType has just made active for
        // non-custom types.
        foreach (CatalogProduct product in ProductManager.DefaultCatalog.Products)
        {
          if (currentType.Includes(product) && product.ReferencedProduct.IsServerProduct)
          {
            showPathControls = true;
            break;
          }
        }
      }
      dataPathLabel.Visible = showPathControls;
      dataPathRevertBox.Visible = showPathControls;
      dataPathEdit.Visible = showPathControls;
      dataPathBrowseButton.Visible = showPathControls;
      // Visibility must be set before DoSanityChecks, which reads dataPathEdit.Visible and then
      // corrects both warning controls.
      dataPathWarningSign.Visible = showPathControls;
      dataPathWarningLabel.Visible = showPathControls;

      DoSanityChecks();
    }

    private void pathBrowseButton_Click(object sender, EventArgs e)
    {
      TextBox box;
      // Any sender other than the install button edits the data path.
      if (sender == installPathBrowseButton)
        box = installPathEdit;
      else
        box = dataPathEdit;

      FolderBrowserDialog dialog = new FolderBrowserDialog();
      // The dialog opens at the folder already in the box. Cancel leaves the text and the checks
      // unchanged.
      dialog.SelectedPath = box.Text;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        box.Text = dialog.SelectedPath;
        // TextChanged already checks when the text differs. This call also covers picking the same
        // folder again.
        DoSanityChecks();
      }
      dialog.Dispose();
    }

    private void pathChanged(object sender, EventArgs e)
    {
      DoSanityChecks();
    }

    private void RestoreClick(object sender, EventArgs e)
    {
      // Any sender other than pictureBox5 restores the data path.
      if (sender == pictureBox5)
      {
        // Restores the value captured on the first DeterminePaths call, not the path of the
        // currently selected type.
        installPathEdit.Text = defaultInstallationPath;
      }
      else
      {
        dataPathEdit.Text = defaultDataPath;
      }

      // Also covers a restore where the text does not change, which raises no TextChanged.
      DoSanityChecks();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Both browse buttons share pathBrowseButton_Click, both revert pictures share RestoreClick,
    /// and both path text boxes raise pathChanged. In pathsPanel, rows 0 to 2 hold the installation
    /// label, text box and warning, and rows 3 to 5 hold the same for the data path.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.setupTypeDescription = new RichTextBox();
      this.setupTypeDescriptionLabel = new Label();
      this.setupTypePanel = new FlowLayoutPanel();
      this.panel1 = new Panel();
      this.pictureBox3 = new PictureBox();
      this.installPathBrowseButton = new Button();
      this.installPathEdit = new TextBox();
      this.installPathWarningLabel = new Label();
      this.installPathWarningSign = new PictureBox();
      this.pathsPanel = new TableLayoutPanel();
      this.dataPathRevertBox = new PictureBox();
      this.pictureBox5 = new PictureBox();
      this.dataPathWarningLabel = new Label();
      this.dataPathWarningSign = new PictureBox();
      this.dataPathBrowseButton = new Button();
      this.installPathLabel = new Label();
      this.dataPathLabel = new Label();
      this.dataPathEdit = new TextBox();
      this.toolTip1 = new ToolTip(this.components);
      this.panel1.SuspendLayout();
      ((ISupportInitialize)(this.pictureBox3)).BeginInit();
      ((ISupportInitialize)(this.installPathWarningSign)).BeginInit();
      this.pathsPanel.SuspendLayout();
      ((ISupportInitialize)(this.dataPathRevertBox)).BeginInit();
      ((ISupportInitialize)(this.pictureBox5)).BeginInit();
      ((ISupportInitialize)(this.dataPathWarningSign)).BeginInit();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new Size(338, 14);
      this.subCaptionLabel.Text = "Please select the Setup Type that suits your use case.";
      // 
      // captionLabel
      // 
      this.captionLabel.Size = new Size(179, 21);
      this.captionLabel.Text = "Choosing a Setup Type";
      // 
      // setupTypeDescription
      // 
      this.setupTypeDescription.AccessibleName = "Setup type description";
      this.setupTypeDescription.BackColor = Color.White;
      this.setupTypeDescription.BorderStyle = BorderStyle.None;
      this.setupTypeDescription.Dock = DockStyle.Fill;
      this.setupTypeDescription.Font = new Font("Tahoma", 8.25F);
      this.setupTypeDescription.ForeColor = Color.FromArgb(102, 102, 102);
      this.setupTypeDescription.Location = new Point(1, 1);
      this.setupTypeDescription.Margin = new Padding(4);
      this.setupTypeDescription.Name = "setupTypeDescription";
      this.setupTypeDescription.ReadOnly = true;
      this.setupTypeDescription.ScrollBars = RichTextBoxScrollBars.Vertical;
      this.setupTypeDescription.Size = new Size(248, 168);
      this.setupTypeDescription.TabIndex = 1;
      this.setupTypeDescription.Text = "Lorem ipsum dolor sit amet";
      // 
      // setupTypeDescriptionLabel
      // 
      this.setupTypeDescriptionLabel.AutoSize = true;
      this.setupTypeDescriptionLabel.Font = new Font("Tahoma", 8.25F);
      this.setupTypeDescriptionLabel.ForeColor = Color.FromArgb(102, 102, 102);
      this.setupTypeDescriptionLabel.Location = new Point(284, 124);
      this.setupTypeDescriptionLabel.Margin = new Padding(2, 0, 2, 0);
      this.setupTypeDescriptionLabel.Name = "setupTypeDescriptionLabel";
      this.setupTypeDescriptionLabel.Size = new Size(118, 13);
      this.setupTypeDescriptionLabel.TabIndex = 8;
      this.setupTypeDescriptionLabel.Text = "Setup Type Description";
      // 
      // setupTypePanel
      // 
      this.setupTypePanel.FlowDirection = FlowDirection.TopDown;
      this.setupTypePanel.Location = new Point(26, 124);
      this.setupTypePanel.Margin = new Padding(0);
      this.setupTypePanel.Name = "setupTypePanel";
      this.setupTypePanel.Size = new Size(201, 364);
      this.setupTypePanel.TabIndex = 0;
      this.setupTypePanel.WrapContents = false;
      // 
      // panel1
      // 
      this.panel1.BackColor = Color.FromArgb(165, 165, 165);
      this.panel1.Controls.Add(this.setupTypeDescription);
      this.panel1.Location = new Point(287, 140);
      this.panel1.Name = "panel1";
      this.panel1.Padding = new Padding(1);
      this.panel1.Size = new Size(250, 170);
      this.panel1.TabIndex = 32;
      // 
      // pictureBox3
      // 
      this.pictureBox3.Image = Properties.Resources.VerticalMiddleDivider;
      this.pictureBox3.Location = new Point(250, 124);
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.Size = new Size(1, 345);
      this.pictureBox3.SizeMode = PictureBoxSizeMode.AutoSize;
      this.pictureBox3.TabIndex = 33;
      this.pictureBox3.TabStop = false;
      // 
      // installPathBrowseButton
      // 
      this.installPathBrowseButton.AccessibleName = "Path selection";
      this.installPathBrowseButton.Font = new Font("Tahoma", 8.25F);
      this.installPathBrowseButton.Location = new Point(226, 18);
      this.installPathBrowseButton.Margin = new Padding(0, 2, 0, 0);
      this.installPathBrowseButton.Name = "installPathBrowseButton";
      this.installPathBrowseButton.Size = new Size(27, 23);
      this.installPathBrowseButton.TabIndex = 3;
      this.installPathBrowseButton.Text = "...";
      this.installPathBrowseButton.TextAlign = ContentAlignment.TopCenter;
      this.installPathBrowseButton.UseVisualStyleBackColor = true;
      this.installPathBrowseButton.Click += new EventHandler(this.pathBrowseButton_Click);
      // 
      // installPathEdit
      // 
      this.installPathEdit.AccessibleName = "Installation path";
      this.installPathEdit.BackColor = SystemColors.Window;
      this.installPathEdit.BorderStyle = BorderStyle.FixedSingle;
      this.pathsPanel.SetColumnSpan(this.installPathEdit, 2);
      this.installPathEdit.Font = new Font("Tahoma", 8F);
      this.installPathEdit.ForeColor = Color.FromArgb(102, 102, 102);
      this.installPathEdit.Location = new Point(4, 19);
      this.installPathEdit.Margin = new Padding(4, 3, 3, 5);
      this.installPathEdit.Name = "installPathEdit";
      this.installPathEdit.Size = new Size(219, 20);
      this.installPathEdit.TabIndex = 2;
      this.installPathEdit.WordWrap = false;
      this.installPathEdit.TextChanged += new EventHandler(this.pathChanged);
      // 
      // installPathWarningLabel
      // 
      this.pathsPanel.SetColumnSpan(this.installPathWarningLabel, 2);
      this.installPathWarningLabel.Dock = DockStyle.Fill;
      this.installPathWarningLabel.Font = new Font("Tahoma", 8.25F);
      this.installPathWarningLabel.ForeColor = Color.DimGray;
      this.installPathWarningLabel.Location = new Point(20, 44);
      this.installPathWarningLabel.Margin = new Padding(0);
      this.installPathWarningLabel.Name = "installPathWarningLabel";
      this.installPathWarningLabel.Size = new Size(233, 16);
      this.installPathWarningLabel.TabIndex = 32;
      this.installPathWarningLabel.Text = "install path problem";
      this.installPathWarningLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.installPathWarningLabel.Visible = false;
      // 
      // installPathWarningSign
      // 
      this.installPathWarningSign.Image = Properties.Resources.warning_small;
      this.installPathWarningSign.Location = new Point(4, 44);
      this.installPathWarningSign.Margin = new Padding(4, 0, 0, 0);
      this.installPathWarningSign.Name = "installPathWarningSign";
      this.installPathWarningSign.Size = new Size(16, 16);
      this.installPathWarningSign.SizeMode = PictureBoxSizeMode.AutoSize;
      this.installPathWarningSign.TabIndex = 31;
      this.installPathWarningSign.TabStop = false;
      this.installPathWarningSign.Visible = false;
      // 
      // pathsPanel
      // 
      this.pathsPanel.AutoSize = true;
      this.pathsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.pathsPanel.ColumnCount = 3;
      this.pathsPanel.ColumnStyles.Add(new ColumnStyle());
      this.pathsPanel.ColumnStyles.Add(new ColumnStyle());
      this.pathsPanel.ColumnStyles.Add(new ColumnStyle());
      this.pathsPanel.Controls.Add(this.dataPathRevertBox, 2, 3);
      this.pathsPanel.Controls.Add(this.pictureBox5, 3, 0);
      this.pathsPanel.Controls.Add(this.dataPathWarningLabel, 1, 5);
      this.pathsPanel.Controls.Add(this.dataPathWarningSign, 0, 5);
      this.pathsPanel.Controls.Add(this.dataPathBrowseButton, 2, 4);
      this.pathsPanel.Controls.Add(this.installPathBrowseButton, 2, 1);
      this.pathsPanel.Controls.Add(this.installPathLabel, 0, 0);
      this.pathsPanel.Controls.Add(this.installPathWarningLabel, 1, 2);
      this.pathsPanel.Controls.Add(this.installPathEdit, 0, 1);
      this.pathsPanel.Controls.Add(this.installPathWarningSign, 0, 2);
      this.pathsPanel.Controls.Add(this.dataPathLabel, 0, 3);
      this.pathsPanel.Controls.Add(this.dataPathEdit, 0, 4);
      this.pathsPanel.Location = new Point(284, 329);
      this.pathsPanel.Margin = new Padding(0);
      this.pathsPanel.Name = "pathsPanel";
      this.pathsPanel.RowCount = 6;
      this.pathsPanel.RowStyles.Add(new RowStyle());
      this.pathsPanel.RowStyles.Add(new RowStyle());
      this.pathsPanel.RowStyles.Add(new RowStyle());
      this.pathsPanel.RowStyles.Add(new RowStyle());
      this.pathsPanel.RowStyles.Add(new RowStyle());
      this.pathsPanel.RowStyles.Add(new RowStyle());
      this.pathsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.pathsPanel.Size = new Size(253, 144);
      this.pathsPanel.TabIndex = 34;
      // 
      // dataPathRevertBox
      // 
      this.dataPathRevertBox.AccessibleName = "Reset data path";
      this.dataPathRevertBox.AccessibleRole = AccessibleRole.PushButton;
      this.dataPathRevertBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.dataPathRevertBox.BackgroundImageLayout = ImageLayout.None;
      this.dataPathRevertBox.Image = Properties.Resources.Revert;
      this.dataPathRevertBox.Location = new Point(230, 81);
      this.dataPathRevertBox.Margin = new Padding(4, 0, 0, 0);
      this.dataPathRevertBox.Name = "dataPathRevertBox";
      this.dataPathRevertBox.Size = new Size(16, 19);
      this.dataPathRevertBox.SizeMode = PictureBoxSizeMode.AutoSize;
      this.dataPathRevertBox.TabIndex = 40;
      this.dataPathRevertBox.TabStop = false;
      this.toolTip1.SetToolTip(this.dataPathRevertBox, "Click to restore default path.");
      this.dataPathRevertBox.Click += new EventHandler(this.RestoreClick);
      // 
      // pictureBox5
      // 
      this.pictureBox5.AccessibleName = "Reset installation path";
      this.pictureBox5.AccessibleRole = AccessibleRole.PushButton;
      this.pictureBox5.Image = Properties.Resources.Revert;
      this.pictureBox5.Location = new Point(230, 0);
      this.pictureBox5.Margin = new Padding(4, 0, 0, 0);
      this.pictureBox5.Name = "pictureBox5";
      this.pictureBox5.Size = new Size(16, 16);
      this.pictureBox5.TabIndex = 39;
      this.pictureBox5.TabStop = false;
      this.toolTip1.SetToolTip(this.pictureBox5, "Click to restore default path.");
      this.pictureBox5.Click += new EventHandler(this.RestoreClick);
      // 
      // dataPathWarningLabel
      // 
      this.pathsPanel.SetColumnSpan(this.dataPathWarningLabel, 2);
      this.dataPathWarningLabel.Dock = DockStyle.Fill;
      this.dataPathWarningLabel.Font = new Font("Tahoma", 8.25F);
      this.dataPathWarningLabel.ForeColor = Color.DimGray;
      this.dataPathWarningLabel.Location = new Point(20, 128);
      this.dataPathWarningLabel.Margin = new Padding(0);
      this.dataPathWarningLabel.Name = "dataPathWarningLabel";
      this.dataPathWarningLabel.Size = new Size(233, 16);
      this.dataPathWarningLabel.TabIndex = 38;
      this.dataPathWarningLabel.Text = "data path problem";
      this.dataPathWarningLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.dataPathWarningLabel.Visible = false;
      // 
      // dataPathWarningSign
      // 
      this.dataPathWarningSign.Image = Properties.Resources.warning_small;
      this.dataPathWarningSign.Location = new Point(4, 128);
      this.dataPathWarningSign.Margin = new Padding(4, 0, 0, 0);
      this.dataPathWarningSign.Name = "dataPathWarningSign";
      this.dataPathWarningSign.Size = new Size(16, 16);
      this.dataPathWarningSign.SizeMode = PictureBoxSizeMode.AutoSize;
      this.dataPathWarningSign.TabIndex = 37;
      this.dataPathWarningSign.TabStop = false;
      this.dataPathWarningSign.Visible = false;
      // 
      // dataPathBrowseButton
      // 
      this.dataPathBrowseButton.AccessibleName = "Path selection";
      this.dataPathBrowseButton.Font = new Font("Tahoma", 8.25F);
      this.dataPathBrowseButton.Location = new Point(226, 102);
      this.dataPathBrowseButton.Margin = new Padding(0, 2, 0, 0);
      this.dataPathBrowseButton.Name = "dataPathBrowseButton";
      this.dataPathBrowseButton.Size = new Size(27, 23);
      this.dataPathBrowseButton.TabIndex = 5;
      this.dataPathBrowseButton.Text = "...";
      this.dataPathBrowseButton.UseVisualStyleBackColor = true;
      this.dataPathBrowseButton.Click += new EventHandler(this.pathBrowseButton_Click);
      // 
      // installPathLabel
      // 
      this.pathsPanel.SetColumnSpan(this.installPathLabel, 2);
      this.installPathLabel.Dock = DockStyle.Fill;
      this.installPathLabel.Font = new Font("Tahoma", 8.25F);
      this.installPathLabel.ForeColor = Color.FromArgb(102, 102, 102);
      this.installPathLabel.ImageAlign = ContentAlignment.BottomLeft;
      this.installPathLabel.Location = new Point(0, 0);
      this.installPathLabel.Margin = new Padding(0);
      this.installPathLabel.Name = "installPathLabel";
      this.installPathLabel.Size = new Size(226, 16);
      this.installPathLabel.TabIndex = 31;
      this.installPathLabel.Text = "Installation Path:";
      this.installPathLabel.TextAlign = ContentAlignment.BottomLeft;
      // 
      // dataPathLabel
      // 
      this.pathsPanel.SetColumnSpan(this.dataPathLabel, 2);
      this.dataPathLabel.Dock = DockStyle.Fill;
      this.dataPathLabel.Font = new Font("Tahoma", 8.25F);
      this.dataPathLabel.ForeColor = Color.FromArgb(102, 102, 102);
      this.dataPathLabel.Location = new Point(0, 60);
      this.dataPathLabel.Margin = new Padding(0);
      this.dataPathLabel.Name = "dataPathLabel";
      this.dataPathLabel.Size = new Size(226, 40);
      this.dataPathLabel.TabIndex = 32;
      this.dataPathLabel.Text = "Data Path:";
      this.dataPathLabel.TextAlign = ContentAlignment.BottomLeft;
      // 
      // dataPathEdit
      // 
      this.dataPathEdit.AccessibleName = "Server data path";
      this.dataPathEdit.BorderStyle = BorderStyle.FixedSingle;
      this.pathsPanel.SetColumnSpan(this.dataPathEdit, 2);
      this.dataPathEdit.Font = new Font("Tahoma", 8F);
      this.dataPathEdit.ForeColor = Color.FromArgb(102, 102, 102);
      this.dataPathEdit.Location = new Point(4, 103);
      this.dataPathEdit.Margin = new Padding(4, 3, 3, 5);
      this.dataPathEdit.Name = "dataPathEdit";
      this.dataPathEdit.Size = new Size(219, 20);
      this.dataPathEdit.TabIndex = 4;
      this.dataPathEdit.WordWrap = false;
      this.dataPathEdit.TextChanged += new EventHandler(this.pathChanged);
      // 
      // InstallType
      // 
      this.AccessibleName = "Setup type page";
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Caption = "Choosing a Setup Type";
      this.Controls.Add(this.pictureBox3);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.setupTypePanel);
      this.Controls.Add(this.setupTypeDescriptionLabel);
      this.Controls.Add(this.pathsPanel);
      this.DoubleBuffered = true;
      this.Margin = new Padding(2, 4, 2, 4);
      this.Name = "InstallType";
      this.SubCaption = "Please select the Setup Type that suits your use case.";
      this.Controls.SetChildIndex(this.pathsPanel, 0);
      this.Controls.SetChildIndex(this.setupTypeDescriptionLabel, 0);
      this.Controls.SetChildIndex(this.setupTypePanel, 0);
      this.Controls.SetChildIndex(this.panel1, 0);
      this.Controls.SetChildIndex(this.pictureBox3, 0);
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.panel1.ResumeLayout(false);
      ((ISupportInitialize)(this.pictureBox3)).EndInit();
      ((ISupportInitialize)(this.installPathWarningSign)).EndInit();
      this.pathsPanel.ResumeLayout(false);
      this.pathsPanel.PerformLayout();
      ((ISupportInitialize)(this.dataPathRevertBox)).EndInit();
      ((ISupportInitialize)(this.pictureBox5)).EndInit();
      ((ISupportInitialize)(this.dataPathWarningSign)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
