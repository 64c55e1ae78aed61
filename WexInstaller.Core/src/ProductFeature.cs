/*
 * Features form a tree in which each feature holds child features, an installed state and a
 * proposed state. The recursive members walk the whole subtree to count features, estimate size,
 * detect and collect pending changes, and link parents.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
	public class ProductFeature : ProductElement
	{
		private bool          proposedInstalled;

		[XmlAttribute("id")]
		public string         Id { get; set; }

		[XmlAttribute("default")]
		public bool           IncludeInDefault { get; set; }

		[XmlAttribute("size")]
		public long           SizeEstimate { get; set; }

		[XmlAttribute("display")]
		public string         Display { get; set; }

		[XmlAttribute("hasComponents")]
		public string         HasComponents { get; set; }

		[XmlElement("Feature")]
		public List<ProductFeature> Features { get; set; }

		[XmlIgnore]
		public bool Installed { get; set; }

		[XmlIgnore]
		public bool ProposedInstalled
		{
			get { return proposedInstalled; }
			set { SetProposedInstalled(value); }
		}

		[XmlIgnore]
		public int FeatureCount
		{
			get
			{
				// Only descendants are counted; the feature itself is not included.
				int	count = 0;

				foreach (ProductFeature feature in Features)
				{
					count++;
					count += feature.FeatureCount;
				}

				return count;
			}
		}

		[XmlIgnore]
		public List<ProductFeature> AllFeatures
		{
			get
			{
				List<ProductFeature>	list = new List<ProductFeature>();

				// Unlike FeatureCount, the list starts with this feature, followed by its subtree
				// in depth-first order.
				list.Add(this);

				foreach (ProductFeature feature in Features)
				{
					list.AddRange(feature.AllFeatures);
				}

				return list;
			}
		}

		public ProductFeature()
		{
			Features = new List<ProductFeature>();
		}

		protected virtual void SetProposedInstalled(bool shouldInstall)
		{
			// Returning early on an unchanged value also stops propagation. A child that was set
			// differently on its own keeps its value when the parent is set to the value it
			// already holds.
			if (shouldInstall == proposedInstalled)
			{
				return;
			}

			proposedInstalled = shouldInstall;

			foreach (ProductFeature feature in Features)
			{
				feature.ProposedInstalled = shouldInstall;
			}
		}

		public bool HasChanges()
		{
			bool	changed = (Installed != ProposedInstalled);

			foreach (ProductFeature feature	in Features)
			{
				changed |= feature.HasChanges();
			}

			return changed;
		}

		internal void ProcessFeatures(List<ProductFeature> toAdd, List<ProductFeature> toRemove)
		{
			// Only descendants are classified, not this feature itself. Features that are
			// uninstalled but proposed go to toAdd; features that are installed but no longer
			// proposed go to toRemove.
			foreach (ProductFeature feature in Features)
			{
				if (feature.Installed != feature.ProposedInstalled)
				{
					if (feature.Installed == false)
					{
						toAdd.Add(feature);
					}
					else
					{
						toRemove.Add(feature);
					}
				}

				feature.ProcessFeatures(toAdd, toRemove);
			}
		}

		public virtual long GetInstallationSizeEstimate()
		{
			// Adds this feature's own size to every descendant's size, whatever their proposed
			// state.
			long totalSize = 0;

			foreach (ProductFeature feature in Features)
			{
				totalSize += feature.GetInstallationSizeEstimate();
			}

			totalSize += SizeEstimate;
			return totalSize;
		}

		public override void SetParent(ProductElement parent)
		{
			base.SetParent(parent);

			foreach (ProductFeature feature in Features)
			{
				feature.SetParent(this);
			}
		}
	}
}
