/*
 * Loads the installer's product manifest from disk, merging in a downloaded temporary manifest
 * when one exists. It then links catalog entries to products, picks the active catalog for the
 * edition and OS bitness, and fetches manifest updates. Load must run first, because Catalogs,
 * ProductCategories, Products and GetProductById read the private manifest field. DownloadManifest
 * starts an asynchronous download guarded by a timeout timer. Its completion handler either calls
 * Load(true) or retries with the next configured URL, raising DownloadManifestCompleted on success
 * or once no URLs remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using WexInstaller.Core.Properties;
using MySQL.Utilities;

namespace WexInstaller.Core
{
	public static class ProductManager
	{
		/// <summary>
		/// A temp manifest whose Format exceeds this value is used as it is, with no merge, and
		/// sets ManifestHasFormatUpdate.
		/// </summary>
		const int                                        _MINIMUM_REQUIRED_MANIFEST_FORMAT = 1;

		private static ProductCatalog                    activeCatalog = null;
		private static List<string>                      configurationErrors = new List<string>();
		private static List<string>                      configurationWarnings = new List<string>();
		private static ProductManifest                   manifest;
		/// <summary>
		/// Load fills this with pairs of an installed product and its counterpart in the other
		/// edition. Entries are checked by the first product's Name, so a repeated Load does not
		/// add a pair twice.
		/// </summary>
		private static List<Tuple<Product, Product>>     productsNeedConversion = new List<Tuple<Product, Product>>();

		/// <summary>
		/// A one-shot timer that cancels the download after UpdateTimeoutMilliseconds, unless a
		/// progress event disposes it first.
		/// </summary>
		private static System.Threading.Timer            downloadMonitor;
		private static TimerCallback                     downloadMonitorCallback = new TimerCallback(TimedCancel);
		/// <summary>
		/// Index into InstallerConfiguration.UpdateURLs of the URL to try. It advances after each
		/// failed download and resets to 0 after a success.
		/// </summary>
		private static int                               updateURLIndex = 0;
		private static WebClient                         wc;

		// The public events for the operations.
		public static event DownloadManifestCompleteHandler     DownloadManifestCompleted;
		public static event DownloadManifestProgressHandler     DownloadManifestProgressChanged;

		private static System.Reflection.Assembly       _installerAssembly = System.Reflection.Assembly.GetExecutingAssembly();

		static ProductManager()
		{
			MOSCookies = new CookieContainer();
		}

		public static ProductCatalog ActiveCatalog
		{
			get { return activeCatalog; }
			set
			{
				activeCatalog = value;
				if (value != null) {
					InstallerConfiguration.ActiveCatalog = value.Id;
				}
				else
					InstallerConfiguration.ActiveCatalog = null;
			}
		}

		public static bool CatalogProductsInstalled { get; set; }

		public static bool CatalogProductsUpgrade { get; set; }

		/// <summary>
		/// Reads the private manifest field, so it throws NullReferenceException until a manifest
		/// has been loaded.
		/// </summary>
		public static ReadOnlyCollection<ProductCatalog> Catalogs { get { return manifest.ProductCatalogs.AsReadOnly(); } }

		public static List<string> ConfigurationErrors { get { return configurationErrors; } }
		public static List<string> ConfigurationWarnings { get { return configurationWarnings; } }

		public static string CurrentSetupType { get; set; }

		public static ProductCatalog DefaultCatalog { get; set; }

		public static bool DownloadStarted { get; set; }

		public static bool InstallationFinished { get; set; }

		public static bool InstallationStarted { get; set; }

		public static bool IsNewSetup
		{
			get
			{
				// When a catalog was specified, only that catalog's products decide; otherwise
				// every product in the manifest does. A setup counts as new when nothing relevant
				// is installed and nothing has an upgrade.
				if (ActiveCatalog != null && InstallerConfiguration.CatalogWasSpecified)
				{
					return !(CatalogProductsInstalled || CatalogProductsUpgrade);
				}
				else
				{
					return !(ProductsInstalled || ProductsUpgrade);

				}
			}
		}

		public static ProductManifest Manifest { get; set; }

		public static bool ManifestHasInstallerUpdates
		{
			get
			{
				if (string.IsNullOrEmpty(Manifest.UpdateVersion))
					return false;

				Version updateVersion = new Version(Manifest.UpdateVersion);

				return (ProductManager.InstallerVersion < updateVersion);
			}
		}
		public static bool ManifestHasFormatUpdate { get; private set; }

		public static ReadOnlyCollection<ProductCategory> ProductCategories { get { return manifest.ProductCategories.AsReadOnly(); } }

		public static IEnumerable<Product>	Products
		{
			// Products are yielded lazily, category by category in manifest order. Changing a
			// category's product list during enumeration makes the List enumerator throw.
			get
			{
				foreach (ProductCategory cat in manifest.ProductCategories)
				{
					foreach (Product product in cat.Products)
					{
						yield return product;
					}
				}
			}
		}

		public static bool ProductsInstalled { get; private set; }

		public static List<Tuple<Product, Product>> ProductsNeedConversion { get { return productsNeedConversion; } }

		public static bool ProductsUpgrade { get; private set; }

		public static CookieContainer MOSCookies { get; set; }

		public static Version InstallerVersion
		{
			get { return _installerAssembly.GetName().Version; }
		}

		public static string InstallerUpdateTool
		{
			get
			{
				// Looks for the updater beside the running assembly. When the file is missing, it
				// logs an error and returns an empty string.
				string tool = Path.Combine(Path.GetDirectoryName(_installerAssembly.Location), "WexInstallerUpdater.exe");
				if (!File.Exists(tool))
				{
					Logger.LogError("Unable to find update tool - " + tool);
					tool = string.Empty;
				}
				return tool;
			}
		}

		public static Product GetProductById(string id)
		{
			foreach (ProductCategory cat in manifest.ProductCategories)
			{
				foreach (Product prod in cat.Products)
				{
					// The id is matched case-insensitively against product Name. The first match
					// in category order wins, and null means there is no match.
					if (string.Compare(id, prod.Name, true) == 0)
					{
						return prod;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Shows a message box and returns false when no manifest could be read or it lacks
		/// categories or catalogs. Returns false silently when the configured catalog id is
		/// missing. Otherwise returns true, even if no catalog could be chosen. ProductsInstalled
		/// and ProductsUpgrade are combined with |= and never reset, so after a reload they keep
		/// any true value seen earlier.
		/// </summary>
		public static bool Load(bool saveManifestResult)
		{
			Logger.LogTrace("ProductManager.Load()");

			LoadManifestWithCheckForTemp(saveManifestResult);

			if (manifest == null) {
				MessageBox.Show(Resources.ManifestNotLoadableText,
								Resources.ManifestNotLoadableCaption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return false;
			}

			if (manifest.ProductCategories == null || manifest.ProductCategories.Count == 0 ||
				manifest.ProductCatalogs == null || manifest.ProductCatalogs.Count == 0) {
				Logger.LogError("No product categories or catalogs found in the manifest.");
				MessageBox.Show(Resources.ManifestInvalidText,
								Resources.ManifestInvalidCaption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return false;
			}

			Manifest = manifest;

			foreach (ProductCategory cat in manifest.ProductCategories) {
				// Enum.Parse is case-sensitive and throws when a category name has no matching
				// ProductCategoryType member.
				cat.Type = (ProductCategoryType) Enum.Parse(typeof(ProductCategoryType), cat.Name);
				foreach (Product prod in cat.Products) {
					// Parents are linked before the controller and PostInitialize run. The
					// installed and upgrade flags are read only after both have run.
					prod.SetParent(cat);
					foreach (ProductFeature feat in prod.GetProductFeatures())
						feat.SetParent(prod);

					if (prod.Controller != null)
						prod.Controller.Initialize(false);

					prod.PostInitialize(true);
					ProductsInstalled |= prod.Installed;
					ProductsUpgrade |= prod.IsUpgrade;
				}
			}

			foreach (ProductCatalog cat in manifest.ProductCatalogs) {
				foreach (CatalogProduct cprod in cat.Products) {
					cprod.ReferencedProduct = GetProductById(cprod.ProductId);
					if (cprod.ReferencedProduct == null)
					{
						Logger.LogError(string.Format("Could not find referenced product for {0}", cprod.ProductId));
					}
				}
				// Removing unresolved entries lets the code below, and Architecture, use
				// ReferencedProduct without null checks.
				cat.Products.RemoveAll(cprod => cprod.ReferencedProduct == null);
			}


			foreach (ProductCatalog tempCat in manifest.ProductCatalogs)
			{
				// Only catalogs of the other edition are scanned, because their installed products
				// are the ones that may need converting to this installer's edition.
				if (tempCat.Commercial == InstallerConfiguration.Commercial) continue;
				foreach (CatalogProduct tempProd in tempCat.Products)
				{
					Product currentProduct = tempProd.ReferencedProduct;

					if (currentProduct.CurrentState == ProductState.NewerInstalled)
						continue;

					if (!currentProduct.Installed && !currentProduct.IsDocumentsProduct && !currentProduct.IsExamplesProduct)
						continue;

					//Try to find the CE <-> GA upgrade relationship by swapping or removing the commercial suffix on the current name
					string proableDoppleganger = string.Empty;
					// Example: a commercial installer pairs "server" with "server-commercial", and
					// a community installer maps "server-commercial" back to "server".
					if (InstallerConfiguration.Commercial)
						proableDoppleganger = string.Format("{0}-commercial", currentProduct.Name);
					else
						proableDoppleganger = currentProduct.Name.Replace("-commercial", string.Empty);

					// The counterpart is searched for only in the same category. This relies on
					// Parent having been set to a ProductCategory above.
					Product upgradeReference = (currentProduct.Parent as ProductCategory).Products.Find(upgrade => { return (upgrade.Name == proableDoppleganger); });
					if (upgradeReference == null)
						continue;

					var tuplePair = productsNeedConversion.Find(convert => { return (convert.Item1.Name == currentProduct.Name); });
					//Don't add it twice
					if (tuplePair != null)
						continue;

					// A counterpart is paired only if it was found locally or has a UrlBase.
					if (!upgradeReference.FoundLocal && string.IsNullOrEmpty(upgradeReference.UrlBase))
						continue;

					//If there's an upgrade-able version, and we have an Examples||Documents product selected
					//that's actually installed, then we want to upgrade those to commercial.
					//To avoid re-download, we flag these products to get the "install" from the current location
					//vs. trying to find a new MSI
					if (currentProduct.IsExamplesProduct || currentProduct.IsDocumentsProduct)
					{
						if (!currentProduct.Installed && !currentProduct.IsUpgrade)
							continue;
						currentProduct.UseCurrentlyInstalledPackage = true;
					}

					productsNeedConversion.Add(new Tuple<Product, Product>(currentProduct, upgradeReference));
				}
			}

			// This must come after the pairing loop. Cleanup removes the other edition's catalogs
			// that the loop reads, along with any products no remaining catalog references.
			manifest.Cleanup(InstallerConfiguration.Commercial);
			DefaultCatalog = null;

			// The configured catalog id must still exist after Cleanup; if it does not, Load
			// returns false without showing a message.
			if (!string.IsNullOrEmpty(InstallerConfiguration.ActiveCatalog)) {
				foreach (ProductCatalog cat in manifest.ProductCatalogs) {
					if (cat.Id == InstallerConfiguration.ActiveCatalog) {
						DefaultCatalog = cat;
						break;
					}
				}

				if (DefaultCatalog == null) {
					return false;
				}
			}

			bool is64bitOs = MySQL.Utilities.SysUtils.Win32.Is64BitOS();
			// A default catalog that needs 64-bit on a 32-bit OS is swapped for a catalog with the
			// same Name and no x64 products. If no such catalog exists, the 64-bit one is kept.
			if (DefaultCatalog != null && DefaultCatalog.Requires64BitArchitecture && !is64bitOs) {
				Logger.LogInformation("Invalid default catalog architecture given. Switching to 32 bit.");

				foreach (ProductCatalog cat in manifest.ProductCatalogs) {
					if (cat.Name == DefaultCatalog.Name && !cat.Requires64BitArchitecture) {
						DefaultCatalog = cat;
						break;
					}
				}
			}

			if (DefaultCatalog == null) {
				foreach (ProductCatalog cat in manifest.ProductCatalogs) {
					// Without a configured catalog, the first catalog whose need for 64-bit
					// matches the OS is taken. Example: on a 64-bit OS a catalog of only x86
					// products is skipped, because its Requires64BitArchitecture is false.
					if (cat.Requires64BitArchitecture == is64bitOs) {
						DefaultCatalog = cat;
						break;
					}
				}
			}

			// If no catalog matched, this stores null, and Load still returns true after logging
			// an error.
			ActiveCatalog = DefaultCatalog;
			if (ActiveCatalog != null) {
				//Compute whether the primary products of the catalog are installed or not. The most important bit to verify
				//is whether or not there exists any upgrade to the primary products.
				foreach (CatalogProduct prod in ActiveCatalog.Products) {
					CatalogProductsInstalled |= prod.ReferencedProduct.Installed;
					CatalogProductsUpgrade |= prod.ReferencedProduct.IsUpgrade;
				}

			} else {
				Logger.LogError("Could not set a default catalog.");
			}

			foreach (ProductCategory category in manifest.ProductCategories) {
				foreach (Product product in category.Products) {
					foreach (Package prodPkg in product.Packages) {
						// Manual install requirements
						if (prodPkg.Requirements != null) {
							// Only requirements with no Location are checked against the local
							// machine, and the result is stored on each requirement.
							foreach (PackageRequirement requirement in
									 prodPkg.Requirements.FindAll(re => { return string.IsNullOrEmpty(re.Location); })) {
								requirement.IsPendingManualInstallation = CheckForPendingManualRequirementInstallation(requirement.Type);
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Maps each requirement type to a local detection call. Types not listed are never
		/// reported as pending.
		/// </summary>
		private static bool CheckForPendingManualRequirementInstallation(RequirementType requirementType) {
			bool pendingManualInstall = false;

			switch (requirementType) {
				case RequirementType.MinExcel2007:
					pendingManualInstall = (Utilities.IsExcelInstalled() < Utilities.ExcelVersions.Office2007);
					break;
				case RequirementType.Python27:
					pendingManualInstall = Utilities.IsPythonInstalled("2.7") == false;
					break;
				case RequirementType.Python32:
					pendingManualInstall = Utilities.IsPythonInstalled("3.2") == false;
					break;
				case RequirementType.Python33:
					pendingManualInstall = Utilities.IsPythonInstalled("3.3") == false;
					break;
				case RequirementType.VisualStudio_9_10_11:
					pendingManualInstall = Utilities.IsVisualStudioInstalled() == false;
					break;
				default:
					break;
			}

			return pendingManualInstall;
		}

		/// <summary>
		/// The downloaded TempManifest is used unless TempProductsManifest exists, which takes
		/// precedence. With no readable temp, the primary manifest is used as it is, and a newer
		/// format replaces it outright. A higher version, or an unreadable primary, also replaces
		/// it, optionally copied over the products file. Otherwise the two are merged product by
		/// product, and both temp files are deleted at the end of these last two paths.
		/// </summary>
		private static void LoadManifestWithCheckForTemp(bool saveTempManifest)
		{
			Logger.LogInformation("Loading main and temp manifest (if any).");

			ProductManifest tempManifest;

			bool tempExists = File.Exists(InstallerConfiguration.TempProductsManifest);
			tempManifest = ObjectifyManifest(tempExists ? InstallerConfiguration.TempProductsManifest : InstallerConfiguration.TempManifest);


			ProductManifest manifest = ObjectifyManifest(InstallerConfiguration.ProductsManifest);

			//no temp file to be found, use current manifest
			if (tempManifest == null)
			{
				ProductManager.manifest = manifest;
				return;
			}

			if (tempManifest.Format > _MINIMUM_REQUIRED_MANIFEST_FORMAT)
			{
				ManifestHasFormatUpdate = true;
				ProductManager.manifest = tempManifest;
				File.Delete(InstallerConfiguration.TempProductsManifest);
				return;
			}

			//Has the current manifest been modified yet, if so is the temp version greater
			//that the latest version of the current product manifest, if we're setup, merging is unnecessary
			if ((manifest == null) || (tempManifest.Version > manifest.Version))
			{
				ProductManager.manifest = tempManifest;
				manifest = null;
				if (saveTempManifest)
				{
					File.Copy(tempExists ? InstallerConfiguration.TempProductsManifest : InstallerConfiguration.TempManifest, InstallerConfiguration.ProductsManifest, true);
				}
			}
			else
			{
				//Have to merge temp manifest with primary, because the primary
				//still contains new products in the temp, and vice versa
				foreach (ProductCategory primaryProdCat in manifest.ProductCategories)
				{
					ProductCategory tempProdCat = tempManifest.ProductCategories.Find(tempCat => { return tempCat.Name == primaryProdCat.Name; });

					//We know both prim and temp have a copy of this category, otherwise we can't merge one
					//into the other and have a complete file
					if (tempProdCat != null)
					{
						// A same-named temp product replaces a primary product only when its
						// Version is strictly greater, for example 5.6.11 over 5.6.10. Either way
						// it is removed from the temp list, leaving only temp-only products for
						// the append below. Malformed version strings make the Version constructor
						// throw.
						for (int currentProductIndex = 0; currentProductIndex < primaryProdCat.Products.Count; currentProductIndex++)
						{
							//Verify the product already exists in temp
							Product sameProduct = tempProdCat.Products.Find(tempProd => { return tempProd.Name == primaryProdCat.Products[currentProductIndex].Name; });

							if (sameProduct != null)
							{
								//Find the greater version of the same product between both manifests, keep it
								//in the primary manifest and remove the product from the Temp manifest.
								Version currentVersion = new Version(primaryProdCat.Products[currentProductIndex].Version);
								Version tempVersion = new Version(sameProduct.Version);

								if (currentVersion < tempVersion)
								{
									primaryProdCat.Products[currentProductIndex] = sameProduct;
								}
								tempProdCat.Products.Remove(sameProduct);
							}
						}

						foreach (Product tempProduct in tempProdCat.Products)
							primaryProdCat.Products.Add(tempProduct);

						// Removing the merged category leaves only temp-only categories for the
						// loop below.
						tempManifest.ProductCategories.Remove(tempProdCat);
					}
				}

				//At this point all the categories that exist in both manifests have been processed and merged
				//Now all categories that only exist in Temp need to be added to the Primary
				foreach (ProductCategory tempProdCat in tempManifest.ProductCategories)
					manifest.ProductCategories.Add(tempProdCat);

				ProductManager.manifest = manifest;
				tempManifest = null;

				if (saveTempManifest)
				{
					SaveProductManifest();
				}
			}

			File.Delete(InstallerConfiguration.TempProductsManifest);
			File.Delete(InstallerConfiguration.TempManifest);
		}

		/// <summary>
		/// Returns null both for a missing file and for XML that fails to deserialize; the parse
		/// error is logged.
		/// </summary>
		private static ProductManifest ObjectifyManifest(string fileName)
		{
			ProductManifest manifest = null;

			if (File.Exists(fileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ProductManifest));

				using (TextReader input = new StreamReader(fileName))
				{
					try
					{
						manifest = (ProductManifest)serializer.Deserialize(input);

					}
					catch (Exception x)
					{
						Logger.LogError(string.Format("Error during XML parsing of file {0}. The error was:\n\t{1}", fileName, x.ToString()));
					}
				}
			}

			return manifest;
		}

		/// <summary>
		/// Writes the private manifest field over the products manifest path. Failures are logged
		/// and not rethrown.
		/// </summary>
		private static void SaveProductManifest()
		{
			Logger.LogInformation("Saving new manifest.");

			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ProductManifest));
				TextWriter textWriter = new StreamWriter(InstallerConfiguration.ProductsManifest);
				serializer.Serialize(textWriter, manifest);
				textWriter.Close();
			}
			catch (Exception x)
			{
				Logger.LogError(string.Format("Saving manifest file {0} failed. The error was: {1}", InstallerConfiguration.ProductsManifest, x));
			}
		}

		public static bool ResolveUpdateHost()
		{
			bool canReach = true;

			// Uses the URL at the current index, so it tests the host the next DownloadManifest
			// call would use. Any DNS exception counts as unreachable.
			UpdateURL updateUrl = InstallerConfiguration.UpdateURLs[updateURLIndex];
			Uri uri = new Uri(updateUrl.URL);

			try
			{
				IPHostEntry hostEntry = Dns.GetHostEntry(uri.Host);
				canReach = (hostEntry.AddressList.GetLength(0) > 0);
			}
			catch
			{
				canReach = false;
			}

			return canReach;
		}

		/// <summary>
		/// Sign-in takes two steps. First, a GET on the support login URL follows redirects, and
		/// the token is taken from the redirected URL text between its first and second '='. Then
		/// the credentials and token are posted form-encoded to sso/auth on the redirect host, with
		/// MOSCookies attached. Success is judged only by the container holding any cookie
		/// afterwards, and any exception is logged and yields false.
		/// </summary>
		public static bool AuthenticateMOSUser(string username, string password)
		{
			bool result = false;

			try
			{
				HttpWebRequest http = (HttpWebRequest)WebRequest.Create(InstallerConfiguration.SupportLoginURL);
				http.AllowAutoRedirect = true;

				HttpWebResponse resp = (HttpWebResponse)http.GetResponse();
				resp.Close();

				string responseUri = resp.ResponseUri.OriginalString;
				string csflSite2PStoreToken = responseUri.Split('=')[1];

				string postData = string.Format("ssousername={0}&password={1}&site2pstoretoken={2}",
					Uri.EscapeDataString(username),
					Uri.EscapeDataString(password),
					csflSite2PStoreToken);

				string baseSite = resp.ResponseUri.Scheme + "://" + resp.ResponseUri.Host;
				string relative = "sso/auth";
				byte[] requestContent = Encoding.UTF8.GetBytes(postData);

				string postUrl = baseSite + "/" + relative;
				http = (HttpWebRequest)WebRequest.Create(postUrl);
				http.CookieContainer = MOSCookies;
				http.Method = "POST";
				http.ContentLength = requestContent.Length;
				http.ContentType = "application/x-www-form-urlencoded";
				Stream responseStream = http.GetRequestStream();
				responseStream.Write(requestContent, 0, requestContent.Length);
				responseStream.Close();

				resp = (HttpWebResponse)http.GetResponse();
				resp.Close();

				if (http.CookieContainer.Count > 0)
					result = true;
				else
					Logger.LogTrace(Resources.MOSLoginPromptFailed);
			}
			catch (Exception x)
			{
				Logger.LogException(x);
			}

			return result;
		}

		public static void CancelDownload()
		{
			Logger.LogTrace("ProductManager.CancelDownload().");

			// Cancelling raises DownloadFileCompleted with Cancelled set. The handler treats this
			// as a failure and moves on to the next URL if one remains.
			if (wc != null)
				wc.CancelAsync();
		}

		public static bool DownloadManifest()
		{
			Logger.LogTrace("ProductManager.DownloadManifest()");

			// This also bounds the retry from DownloadManifestComplete, which advances the index
			// only while another URL remains.
			if (updateURLIndex >= InstallerConfiguration.UpdateURLs.Count)
			{
				Logger.LogWarning("Invalid update URL index. No download URL defined?");
				return false;
			}

			if (File.Exists(InstallerConfiguration.TempManifest))
			{
				File.Delete(InstallerConfiguration.TempManifest);
				Logger.LogInformation("Removed existing temporary product manifest.");
			}

			wc = new WebClient();

			if (downloadMonitor != null)
				downloadMonitor.Dispose();
			// An infinite period makes the timer fire once. The previous attempt's timer is
			// disposed first, so only the latest one can cancel.
			downloadMonitor = new System.Threading.Timer(downloadMonitorCallback, null, InstallerConfiguration.UpdateTimeoutMilliseconds, Timeout.Infinite);


			string url = InstallerConfiguration.UpdateURLs[updateURLIndex].URL;
			Uri uri = new Uri(url);

			try
			{
				Logger.LogInformation(string.Format("Attempting product manifest download from {0}.", url));

				wc.DownloadFileCompleted += DownloadManifestComplete;
				wc.DownloadProgressChanged += DownloadManifestProgress;
				// The URL is passed as user state so the completion handler can log which source
				// succeeded or failed.
				wc.DownloadFileAsync(uri, InstallerConfiguration.TempManifest, url);
			}
			catch (Exception x)
			{
				Logger.LogException(x);
			}

			return wc.IsBusy;
		}

		/// <summary>
		/// Runs on a timer thread. The cancellation arrives as a cancelled completion, so it fails
		/// over like any other failure.
		/// </summary>
		public static void TimedCancel(object stateInfo)
		{
			Logger.LogTrace("Download attempt has exceeded it's time limit");
			if (wc != null)
			{
				wc.CancelAsync();
			}
		}

		private static void DownloadManifestComplete(object sender, AsyncCompletedEventArgs e)
		{
			// Example with three URLs: failures at indexes 0 and 1 retry with 1 and 2. A failure
			// at 2 raises DownloadManifestCompleted with the error and leaves the index at 2,
			// while any success reloads with saving and resets the index to 0.
			if (!e.Cancelled && e.Error == null)
			{
				Logger.LogInformation(string.Format("Successfully downloaded product manifest from {0}.", e.UserState));

				Load(true);
				updateURLIndex = 0;

				if (DownloadManifestCompleted != null)
				{
					DownloadManifestCompleted(sender, e);
				}
			}
			else
			{
				Logger.LogError(string.Format("Failed to download new product manifest from {0}.", e.UserState));

				if (updateURLIndex < (InstallerConfiguration.UpdateURLs.Count - 1))
				{
					updateURLIndex++;
					DownloadManifest();
				}
				else
				{
					if (DownloadManifestCompleted != null)
					{
						DownloadManifestCompleted(sender, e);
					}
				}
			}
		}

		private static void DownloadManifestProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
		{
			Logger.LogInformation(string.Format("Downloaded {0} of new manifest.", e.ProgressPercentage));
			// Any progress event disposes the timeout timer, so the timeout only limits the wait
			// for the first data, not the whole download.
			downloadMonitor.Dispose();
			if (DownloadManifestProgressChanged != null)
			{
				DownloadManifestProgressChanged(sender, e);
			}
		}
	}
}
