using System;
using System.Windows.Forms;

namespace WexInstaller.Core
{
    /// <summary>
    /// Asks the wizard to show or hide a controller's optional page.
    /// </summary>
    public class ProductConfigurationUIChangeArgs : EventArgs
    {
        public ProductConfigurationUIChangeArgs(UserControl optionalPage)
        {
            OptionalPage = optionalPage;
        }

        public UserControl OptionalPage { get; private set; }
    }
}
