/*
 * Shows the license of the active edition on the first install page and keeps the wizard's Next
 * button off until the accept box is ticked. The constructor turns nextOk off, Activate picks the
 * text and reads the box, and the box's handler reports every change through SignalChange, after
 * which the host reads NextOk.
 */
using System;
using System.Windows.Forms;

using WexInstaller.Core;

namespace WexInstaller
{
  /// <summary>
  /// The first install page: the license of the active edition, and a check box that must be
  /// ticked before Next is allowed.
  /// </summary>
  public class LicenseAgreement : InstallerPanel
  {
    /// <summary>
    /// Used when InstallerConfiguration.Commercial is false at the time the page is activated.
    /// </summary>
    private const string GPLText =
      "This program is free software; you can redistribute it and/or modify it under the terms " +
      "of the GNU General Public License as published by the Free Software Foundation; version 2 " +
      "of the License.\r\n\r\n" +
      "This program is distributed in the hope that it will be useful, but WITHOUT ANY WARRANTY; " +
      "without even the implied warranty of MERCHANTABILITY or FITNESS FOR A PARTICULAR PURPOSE. " +
      "See the GNU General Public License for more details.";

    private const string CommercialText =
      "This edition is licensed under the commercial license agreement that comes with your " +
      "subscription. You may install and use the software only as that agreement allows, and you " +
      "may not copy, redistribute or sublicense it except as the agreement permits.\r\n\r\n" +
      "Warranty and support are provided only under the terms of that agreement. If you do not " +
      "hold a valid commercial license agreement, do not install this software.";

    private TextBox licenseText;
    private CheckBox acceptLicense;

    public LicenseAgreement()
    {
      InitializeComponent();
      // The base class starts every flag as true, so Next must be turned off here or the first
      // report would allow it.
      nextOk = false;
    }

    /// <summary>
    /// The text follows the edition at the time the page is shown, since a conversion at start
    /// can change it.
    /// </summary>
    public override void Activate()
    {
      licenseText.Text = InstallerConfiguration.Commercial ? CommercialText : GPLText;
      // Sets an empty selection at the start of the text.
      licenseText.Select(0, 0);
      if (NextButton != null)
        NextButton.Text = Properties.Resources.NextButtonDefaultText;
      // Read again on each activation because the box keeps its state when the user comes back
      // with Back; it must be set before base.Activate reports the flags.
      nextOk = acceptLicense.Checked;
      base.Activate();
    }

    private void acceptLicense_CheckedChanged(object sender, EventArgs e)
    {
      // Unticking turns Next off again just as ticking turns it on.
      nextOk = acceptLicense.Checked;
      SignalChange();
    }

    #region Designer

    private void InitializeComponent()
    {
      this.licenseText = new System.Windows.Forms.TextBox();
      this.acceptLicense = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // licenseText
      // 
      this.licenseText.AccessibleName = "License text";
      this.licenseText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.licenseText.BackColor = System.Drawing.SystemColors.Window;
      this.licenseText.Location = new System.Drawing.Point(26, 94);
      this.licenseText.Multiline = true;
      this.licenseText.Name = "licenseText";
      this.licenseText.ReadOnly = true;
      this.licenseText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.licenseText.Size = new System.Drawing.Size(500, 330);
      this.licenseText.TabIndex = 2;
      // 
      // acceptLicense
      // 
      this.acceptLicense.AccessibleName = "Accept the license terms";
      this.acceptLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.acceptLicense.AutoSize = true;
      this.acceptLicense.Location = new System.Drawing.Point(26, 438);
      this.acceptLicense.Name = "acceptLicense";
      this.acceptLicense.Size = new System.Drawing.Size(171, 18);
      this.acceptLicense.TabIndex = 3;
      this.acceptLicense.Text = "I &accept the license terms";
      this.acceptLicense.UseVisualStyleBackColor = true;
      this.acceptLicense.CheckedChanged += new System.EventHandler(this.acceptLicense_CheckedChanged);
      // 
      // LicenseAgreement
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Caption = "License Agreement";
      this.Controls.Add(this.acceptLicense);
      this.Controls.Add(this.licenseText);
      this.Name = "LicenseAgreement";
      this.SubCaption = "Please read the license terms and accept them to continue.";
      this.Controls.SetChildIndex(this.licenseText, 0);
      this.Controls.SetChildIndex(this.acceptLicense, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
