/*
 * Builds the support login form in code. The Login button has no DialogResult, so clicking it runs
 * okButton_Click instead of closing the form. That handler checks the input, shows a status, and
 * calls ProductManager.AuthenticateMOSUser synchronously on the UI thread. The form closes with OK
 * only when that call returns true; otherwise it stays open for another try. Cancel and Escape
 * close it with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core.Properties;

namespace WexInstaller.Core
{
  /// <summary>
  /// Asks for the support account of the commercial edition and checks it with
  /// ProductManager.AuthenticateMOSUser. Closes with OK only after a login that succeeded.
  /// </summary>
  public class MOSLoginPromptDlg : Form
  {
    private PictureBox logo;
    private Label titleLabel;
    private Label userLabel;
    private TextBox userName;
    private Label passwordLabel;
    private TextBox password;
    private Label statusLabel;
    private Button okButton;
    private Button cancelButton;

    public MOSLoginPromptDlg()
    {
      this.logo = new PictureBox();
      this.titleLabel = new Label();
      this.userLabel = new Label();
      this.userName = new TextBox();
      this.passwordLabel = new Label();
      this.password = new TextBox();
      this.statusLabel = new Label();
      this.okButton = new Button();
      this.cancelButton = new Button();
      this.SuspendLayout();
      this.logo.Image = Resources.mos_logo;
      this.logo.Location = new Point(12, 12);
      this.logo.Size = new Size(48, 48);
      this.titleLabel.AutoSize = true;
      this.titleLabel.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
      this.titleLabel.Location = new Point(72, 12);
      this.titleLabel.Text = Resources.PasswordDialogLargeTitle;
      this.userLabel.AutoSize = true;
      this.userLabel.Location = new Point(72, 52);
      this.userLabel.Text = "User name:";
      this.userName.Location = new Point(160, 49);
      this.userName.Name = "userName";
      this.userName.Size = new Size(220, 20);
      this.passwordLabel.AutoSize = true;
      this.passwordLabel.Location = new Point(72, 82);
      this.passwordLabel.Text = "Password:";
      this.password.Location = new Point(160, 79);
      this.password.Name = "password";
      this.password.Size = new Size(220, 20);
      // The password box shows the system mask character instead of the typed text.
      this.password.UseSystemPasswordChar = true;
      this.statusLabel.Location = new Point(72, 110);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new Size(308, 56);
      this.okButton.Location = new Point(202, 172);
      this.okButton.Name = "okButton";
      this.okButton.Size = new Size(86, 26);
      this.okButton.Text = "&Login";
      // Only this handler can close the form with OK.
      this.okButton.Click += new EventHandler(this.okButton_Click);
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(294, 172);
      this.cancelButton.Size = new Size(86, 26);
      this.cancelButton.Text = "&Cancel";
      // Enter runs the Login click, including its validation.
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new Size(392, 210);
      this.Controls.AddRange(new Control[] { this.logo, this.titleLabel, this.userLabel, this.userName, this.passwordLabel, this.password, this.statusLabel, this.okButton, this.cancelButton });
      this.Font = new Font("Tahoma", 8.25F);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = Resources.PasswordDialogLargeTitle;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      // The user name is trimmed, so a blank name made only of spaces is rejected; the password is
      // not trimmed, so spaces in it count.
      if (this.userName.Text.Trim().Length == 0 || this.password.Text.Length == 0)
      {
        this.statusLabel.Text = Resources.MOSLoginPromptEmptyUserOrPassword;
        return;
      }
      this.statusLabel.Text = Resources.MOSLoginPromptVerifying;
      // Repaints now so the "verifying" status is visible while the blocking check below runs.
      this.Update();
      // Blocks the UI thread until the check returns; the trimmed name is what gets sent.
      if (ProductManager.AuthenticateMOSUser(this.userName.Text.Trim(), this.password.Text))
      {
        // Setting DialogResult on a modal form closes it.
        this.DialogResult = DialogResult.OK;
        return;
      }
      // The form stays open, so the user can correct the entries and try again.
      this.statusLabel.Text = Resources.MOSLoginFailedText;
    }
  }
}
