/*
 * Builds a small warning dialog entirely in code, with absolute positions. The OK and Cancel
 * buttons close it through their DialogResult values, and Enter and Escape map to them. On load it
 * can widen itself so that the auto-sized title and description labels fit. A static factory makes
 * the configuration-timeout variant with Wait and Cancel captions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core.Properties;

namespace WexInstaller.Core
{
  /// <summary>
  /// A dialog with a title, a description and extended information, answered with OK or Cancel.
  /// </summary>
  public class InfoDialog : Form
  {
    /// <summary>
    /// IncreaseDialogWidth is the only value and also the default (0), so TruncatedTextAction
    /// starts out asking for widening.
    /// </summary>
    public enum FitTextsAction
    {
      IncreaseDialogWidth
    }

    private PictureBox icon;
    private Label titleLabel;
    private Label descriptionLabel;
    private TextBox extendedText;
    private Button okButton;
    private Button cancelButton;

    public InfoDialog(string title, string description, string extendedInformation, string okText, string cancelText)
    {
      this.icon = new PictureBox();
      this.titleLabel = new Label();
      this.descriptionLabel = new Label();
      this.extendedText = new TextBox();
      this.okButton = new Button();
      this.cancelButton = new Button();
      // Layout is suspended while the controls are set up and is performed once at the end.
      this.SuspendLayout();
      this.icon.Image = Resources.warning_sign;
      this.icon.Location = new Point(12, 12);
      this.icon.Size = new Size(32, 32);
      this.titleLabel.AutoSize = true;
      this.titleLabel.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
      this.titleLabel.Location = new Point(56, 12);
      this.titleLabel.Text = title;
      this.descriptionLabel.AutoSize = true;
      this.descriptionLabel.Location = new Point(56, 40);
      this.descriptionLabel.Text = description;
      this.extendedText.Location = new Point(56, 68);
      this.extendedText.Size = new Size(380, 60);
      this.extendedText.Multiline = true;
      this.extendedText.ReadOnly = true;
      this.extendedText.Text = extendedInformation;
      // Anchored on both sides, so the box stretches when OnLoad widens the dialog.
      this.extendedText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.okButton.DialogResult = DialogResult.OK;
      this.okButton.Location = new Point(256, 140);
      this.okButton.Size = new Size(86, 26);
      this.okButton.Text = okText;
      // Anchored right, so both buttons move with the right edge when the dialog grows.
      this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(350, 140);
      this.cancelButton.Size = new Size(86, 26);
      this.cancelButton.Text = cancelText;
      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      // Enter presses OK and Escape presses Cancel; either one sets DialogResult and closes a
      // modal dialog.
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new Size(448, 178);
      this.Controls.AddRange(new Control[] { this.icon, this.titleLabel, this.descriptionLabel, this.extendedText, this.okButton, this.cancelButton });
      this.Font = new Font("Tahoma", 8.25F);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = title;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// What to do when a text does not fit the dialog.
    /// </summary>
    public FitTextsAction TruncatedTextAction { get; set; }

    /// <summary>
    /// Asks whether to keep waiting for a configuration that takes longer than expected: OK waits,
    /// Cancel stops it.
    /// </summary>
    public static InfoDialog CreateConfigurationTimeoutDialog(string title, string description, string extendedInformation)
    {
      // The ampersands make W and C the keyboard mnemonics of the two buttons.
      return new InfoDialog(title, description, extendedInformation, "&Wait", "&Cancel");
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (TruncatedTextAction == FitTextsAction.IncreaseDialogWidth)
      {
        // Uses the auto-sized labels' right edges plus a 12-pixel margin. Example: a description
        // label ending at 520 needs 532, which is more than 448, so the client width becomes 532
        // and the height stays the same.
        int needed = Math.Max(this.titleLabel.Right, this.descriptionLabel.Right) + 12;
        if (needed > this.ClientSize.Width)
          this.ClientSize = new Size(needed, this.ClientSize.Height);
      }
    }
  }
}
