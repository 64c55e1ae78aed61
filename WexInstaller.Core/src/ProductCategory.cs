/*
 * Setup types pick catalog products by bit flag. A category groups products so that size estimates
 * and pending changes can be applied across all of them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
	public class SetupType
	{
		[XmlAttribute("flag")]
		public int      Flag;

		[XmlAttribute("name")]
		public string   Name;

		[XmlAttribute("short-description")]
		public string   ShortDescription;

		[XmlAttribute("long-description")]
		public string   LongDescription;

		public bool IsFull
		{
			get { return (Flag == (int)SetupTypeFlag.Full); }
		}

		public bool IsCustom
		{
			get { return (Flag == (int)SetupTypeFlag.Custom); }
		}

		public bool Includes(CatalogProduct product)
		{
			// Full includes every product; otherwise any shared bit counts. Example: Flag 2 with
			// product flags 6 gives 6 & 2 = 2, so the product is included.
			return (IsFull || (product.SetupTypeFlag & Flag) != 0);
		}
	}

	public class ProductCategory : ProductElement
	{
		[ XmlIgnore   ]
		public ProductCategoryType     Type { get; set; }

		[ XmlElement("Product") ]
		public List<Product>           Products { get; set; }

		public long GetInstallationSizeEstimate()
		{
			long size = 0;

			foreach (Product product in Products)
			{
				size += product.GetInstallationSizeEstimate();
			}

			return size;
		}

		/// <summary>
		/// This counts the products that report Installed after their changes, including ones that
		/// were already installed before.
		/// </summary>
		public int MakeChanges()
		{
			int installed = 0;

			foreach (Product product in Products)
			{
				product.MakeChanges();

				if (product.Installed == true)
				{
					installed++;
				}
			}

			return installed;
		}
	}
}
