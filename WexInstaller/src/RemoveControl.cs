/*
 * Hosts a two-page removal wizard on a tab control with hidden tabs, where the first control of
 * each page is an InstallerPanel. Next and Back first call the current panel's Next() or Back(),
 * and UpdateWizardPage moves the selection only when that call returns true. Deselecting a page
 * calls Deactivate on it, and selecting a page calls Activate. Panel status changes refresh which
 * buttons are enabled.
 */
using System;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller
{
    public partial class RemoveControl : UserControl
    {
        private EventHandler statusChanged;
        public bool WorkDone { get; set; }
        
        public RemoveControl()
        {
            InitializeComponent();
            this.statusChanged = new EventHandler(this.InstallerPanel_StatusChanged);
            // Any InstallerPanel raising StatusChanged sets Back and Next from its own BackOk and
            // NextOk; the handler is kept in a field.
            InstallerPanel.StatusChanged += statusChanged;

            wizardPages.SelectedIndex = 0;
        }

        private void InstallerPanel_StatusChanged(object sender, EventArgs e)
        {
          InstallerPanel panel = sender as InstallerPanel;
          Back.Enabled = panel.BackOk();
          Next.Enabled = panel.NextOk();
        }

        /// <summary>
        /// offset is +1 or -1, not an index. Stepping past the last page closes the main
        /// form, and stepping before the first one goes back.
        /// </summary>
        private void UpdateWizardPage(int offset)
        {
          // With two pages, Next on page 1 gives 2, which sets WorkDone and closes the main form;
          // Back on page 0 gives -1 and calls GoBack on the main form. Any other step clears
          // WorkDone.
          int currentpage = wizardPages.SelectedIndex;
          currentpage += offset;

          WorkDone = currentpage >= wizardPages.TabCount;
          if (WorkDone)
          {
            (ParentForm as MainForm).Close();
          
            return;
          }

          if (currentpage < 0)
          {
            (ParentForm as MainForm).GoBack();
            return;
           
          }
          
          wizardPages.SelectedIndex = System.Math.Max(currentpage, 0);
        }

        private InstallerPanel CurrentPanel
        {
            get { return wizardPages.SelectedTab.Controls[0] as InstallerPanel; }
        }

        public void ShowWizard()
        {
            // Calls the selection handler directly so the page already selected is activated.
            this.wizardPages_SelectedIndexChanged(this, null);
            Next.Focus();
        }

        private void Next_Click(object sender, EventArgs e)
        {
            if (CurrentPanel.Next())
            {
                UpdateWizardPage(1);
            }
        }

        private void Back_Click(object sender, EventArgs e)
        {
            if (CurrentPanel.Back())
            {
                UpdateWizardPage(-1);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
          
          (ParentForm as MainForm).Close();
          
        }

        private void Help_Click(object sender, EventArgs e)
        {

        }

        private void wizardPages_Deselected(object sender, TabControlEventArgs e)
        {
            (e.TabPage.Controls[0] as InstallerPanel).Deactivate();
        }

        private void wizardPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            InstallerPanel panel = wizardPages.SelectedTab.Controls[0] as InstallerPanel;

            panel.Activate();

        }

        private void RemoveControl_Load(object sender, EventArgs e)
        {

        // At any DPI other than 96, fonts are made non-ambient first and then scaled.
        if (Utilities.CurrentDPI != 96)
        {
          Utilities.MakeFontsNonAmbient(this);
          Utilities.ScaleControlFont(this);
        }
    }

  }
}
