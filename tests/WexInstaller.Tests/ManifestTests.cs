/*
 * Checks how ProductManager.Load reads the products manifest and combines it with a temporary
 * manifest that sits beside it. Manifest and Product build the XML text: a manifest with a given
 * version and format, one catalog that lists the given product ids, and categories of
 * single-package X64 products. Each test starts from a fresh home, writes files to the paths
 * InstallerConfiguration reports, loads, and then inspects ProductManager's static state and the
 * files left behind.
 */
using System.IO;
using System.Linq;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class ManifestTests
  {
    /// <summary>
    /// Each id in catalogProducts becomes a CatalogProduct in the same order. The categories text
    /// is inserted verbatim, so one catalog can name products that no category holds.
    /// </summary>
    private static string Manifest(int version, int format, string categories, params string[] catalogProducts)
    {
      string catalog = "<ProductCatalogs><ProductCatalog id='c' name='c' commercial='false'><SetupTypes /><CatalogProducts>" +
        string.Concat(catalogProducts.Select(id => "<CatalogProduct productId='" + id + "' />")) + "</CatalogProducts></ProductCatalog></ProductCatalogs>";
      return string.Format("<ProductManifest version='{0}' format='{1}'>{2}<ProductCategories>{3}</ProductCategories></ProductManifest>", version, format, catalog, categories);
    }

    private static string Product(string name, string version)
    {
      return string.Format("<Product name='{0}' title='{0}' version='{1}'><Package file='{0}.msi' thisVersion='{1}' architecture='X64' /></Product>", name, version);
    }

    [Fact]
    public void TemporaryManifestMergesIntoTheProductsManifest()
    {
      TestHome.Create();
      // The products manifest has version 2 and the temporary one has version 1, so the temporary
      // manifest is merged rather than taken whole.
      File.WriteAllText(InstallerConfiguration.ProductsManifest, Manifest(2, 1,
        "<ProductCategory name='Server'>" + Product("a", "1.0.1") + Product("b", "2.0") + "</ProductCategory>", "a", "b"));
      File.WriteAllText(InstallerConfiguration.TempManifest, Manifest(1, 1,
        "<ProductCategory name='Server'>" + Product("a", "1.0.2") + Product("b", "1.0") + Product("c", "1.0") + "</ProductCategory>" +
        "<ProductCategory name='Connector'>" + Product("d", "1.0") + "</ProductCategory>", "a", "b", "d"));

      // Product a moves to the newer 1.0.2, while b keeps 2.0 because the temporary 1.0 is older.
      // The temporary file is deleted after the merge.
      Assert.True(ProductManager.Load(true));

      ProductCategory server = ProductManager.ProductCategories.Single(c => c.Name == "Server");
      Assert.Equal("1.0.2", server.Products.Single(p => p.Name == "a").Version);
      Assert.Equal("2.0", server.Products.Single(p => p.Name == "b").Version);
      Assert.False(File.Exists(InstallerConfiguration.TempManifest));
      // The double quotes show that the products manifest was written out anew, since both input
      // files use single quotes. The new Connector product d is included.
      Assert.Contains("name=\"d\"", File.ReadAllText(InstallerConfiguration.ProductsManifest));
    }

    [Fact]
    public void NewerTemporaryManifestReplacesTheProductsManifest()
    {
      TestHome.Create();
      File.WriteAllText(InstallerConfiguration.ProductsManifest, Manifest(1, 1, "<ProductCategory name='Server'>" + Product("a", "1.0") + "</ProductCategory>", "a"));
      // The temporary manifest's version 3 beats 1, so it replaces the whole manifest even though
      // its product version 0.9 is lower than 1.0.
      File.WriteAllText(InstallerConfiguration.TempManifest, Manifest(3, 1, "<ProductCategory name='Server'>" + Product("a", "0.9") + "</ProductCategory>", "a"));

      Assert.True(ProductManager.Load(true));

      Assert.Equal("0.9", ProductManager.Products.Single().Version);
      Assert.Equal(3, ProductManager.Manifest.Version);
      // The single-quoted text matches the temporary file's own wording.
      Assert.Contains("version='0.9'", File.ReadAllText(InstallerConfiguration.ProductsManifest));
    }

    [Fact]
    public void CatalogEntryOfAProductThatNoCategoryHoldsIsLeftOut()
    {
      TestHome.Create();
      // The catalog names "gone", which no category holds. That entry is dropped, and only "a"
      // stays in the active catalog.
      File.WriteAllText(InstallerConfiguration.ProductsManifest, Manifest(1, 1, "<ProductCategory name='Server'>" + Product("a", "1.0") + "</ProductCategory>", "gone", "a"));

      Assert.True(ProductManager.Load(false));

      Assert.Equal("a", ProductManager.ActiveCatalog.Products.Single().ReferencedProduct.Name);
    }

    [Fact]
    public void ManifestOfANewerFormatIsTakenAsItIs()
    {
      TestHome.Create();
      File.WriteAllText(InstallerConfiguration.ProductsManifest, Manifest(5, 1, "<ProductCategory name='Server'>" + Product("a", "1.0") + "</ProductCategory>", "a"));
      // Unlike the tests above, this uses TempProductsManifest. Its format 2 is above the loaded
      // format 1, so it is taken even though its version 1 is below 5.
      File.WriteAllText(InstallerConfiguration.TempProductsManifest, Manifest(1, 2, "<ProductCategory name='Server'>" + Product("a", "0.5") + "</ProductCategory>", "a"));

      Assert.True(ProductManager.Load(false));

      // The format update is flagged, product a drops to 0.5, and the temporary file is removed.
      Assert.True(ProductManager.ManifestHasFormatUpdate);
      Assert.Equal("0.5", ProductManager.Products.Single().Version);
      Assert.False(File.Exists(InstallerConfiguration.TempProductsManifest));
    }
  }
}
