/*
 * Starts from a fresh home with no manifest written by the test. It checks that ProductManager
 * loads one, that every catalog entry resolves to the product of the same name, and that the main
 * window opens with the welcome page as its only child control, offering an install link.
 */
using System.Linq;
using System.Windows.Forms;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class StartTests
  {
    [Fact]
    public void ShippedManifestLoadsAndTheMainWindowOpensOnTheWelcomePage()
    {
      WizardDriver.OnUiThread(() =>
      {
        TestHome.Create();

        Assert.True(InstallerConfiguration.IsDefault);
        // A home with nothing installed counts as a new setup.
        Assert.True(ProductManager.Load(true));
        Assert.NotNull(ProductManager.ActiveCatalog);
        Assert.All(ProductManager.ActiveCatalog.Products, p => Assert.Equal(p.ProductId, p.ReferencedProduct.Name));
        Assert.True(ProductManager.IsNewSetup);

        using (MainForm form = new MainForm(false))
        {
          form.Show();
          Application.DoEvents();
          // Single fails if the form has any other top-level control beside the welcome page.
          WelcomeControl welcome = Assert.IsType<WelcomeControl>(form.Controls.Cast<Control>().Single());
          Assert.Contains(welcome.Controls.OfType<LinkLabel>(), link => link.Text.Contains("Install"));
        }
      });
    }
  }
}
