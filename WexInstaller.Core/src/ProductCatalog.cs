/*
 * XmlSerializer reads these classes from a manifest's catalog entries. A catalog lists setup types
 * and references to products, and each reference is linked to its Product after loading, so the
 * catalog can report which processor architecture its products need.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace WexInstaller.Core
{
	public class ProductCatalog
	{
		[XmlAttribute("id")]
		public string                Id;

		[XmlAttribute("name")]
		public string                Name;

		[XmlAttribute("description")]
		public string                Description;

		[XmlAttribute("commercial")]
		public bool                  Commercial;

		[XmlAttribute("default")]
		public bool                  Default;

		[XmlArray("SetupTypes")]
		public List<SetupType>       SetupTypes;

		[XmlArray("CatalogProducts")]
		public List<CatalogProduct>  Products;

		private CatalogArchitecture  architecture;

		[XmlIgnore]
		public CatalogArchitecture Architecture
		{
			get
			{
				// The result is computed once and cached in the field, and an empty product list
				// leaves it Unknown. Example: products X86, X86, X64 give X86, then X86, then a
				// mismatch, so the result is Mixed and the scan stops. Every ReferencedProduct
				// must be non-null here.
				if (architecture == CatalogArchitecture.Unknown && Products.Count > 0)
				{
					CatalogArchitecture tempArch;

					foreach (CatalogProduct prod in Products)
					{
						tempArch = CatalogArchitecture.Unknown;

						switch (prod.ReferencedProduct.Architecture)
						{
							case PackageArchitecture.X86:
								tempArch = CatalogArchitecture.X86;
								break;
							case PackageArchitecture.X64:
								tempArch = CatalogArchitecture.X64;
								break;
							case PackageArchitecture.Any:
								tempArch = CatalogArchitecture.Any;
								break;
						}

						if (architecture == CatalogArchitecture.Unknown)
								architecture = tempArch;
						else if (architecture != tempArch)
						{
							architecture = CatalogArchitecture.Mixed;
							break;
						}
					}
				}

				return architecture;
			}
		}

		public bool Requires64BitArchitecture
		{
			get
			{
				// The cached field is X64 only after Architecture has computed it. Otherwise the
				// products are scanned directly, and a single X64 product is enough to return
				// true.
				if (architecture == CatalogArchitecture.X64)
					return true;

				foreach (CatalogProduct prod in Products)
					if (prod.ReferencedProduct.Architecture == PackageArchitecture.X64)
						return true;

				return false;
			}
		}
	};

	public class CatalogProduct
	{
		[XmlAttribute("productId")]
		public string ProductId;

		[XmlAttribute("setupTypeFlags")]
		public int SetupTypeFlag;

		[XmlIgnore]
		public Product ReferencedProduct;
	};
}
