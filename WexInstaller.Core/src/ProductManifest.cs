/*
 * Root of the manifest XML: version and format numbers, update and collector settings, and the
 * lists of catalogs and categories. Cleanup prunes both lists down to one edition.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
	public sealed class ProductManifest
	{
		[XmlAttribute("version")]
		public int                      Version;

		[XmlAttribute("format")]
		public int                      Format;

		[XmlElement("UpdateVersion")]
		public string					UpdateVersion { get; set; }

		[XmlElement("UpdateURL")]
		public string					UpdateUrl { get; set; }

		[XmlElement("CollectorURL")]
		public string					CollectorUrl { get; set; }

		[XmlArray]
		public List<ProductCatalog>     ProductCatalogs;

		[XmlArray]
		public List<ProductCategory>    ProductCategories;

		public void Cleanup(bool commercial)
		{
			// Removes catalogs of the other edition, then removes products that no remaining
			// catalog lists. Example: catalogs referencing a and b reduce a category of a, b, c to
			// a and b. Ids are matched to product names case-sensitively here.
			ProductCatalogs.RemoveAll(catalog => { return catalog.Commercial != commercial; });

			List<string> usedProducts = new List<string>();
			foreach (ProductCatalog catalog in ProductCatalogs)
			{
				foreach (CatalogProduct product in catalog.Products)
				{
					if (!usedProducts.Contains(product.ProductId))
						usedProducts.Add(product.ProductId);
				}
			}

			foreach (ProductCategory category in ProductCategories)
			{
				category.Products.RemoveAll(product => { return !usedProducts.Contains(product.Name); });
			}
		}
	}
}
