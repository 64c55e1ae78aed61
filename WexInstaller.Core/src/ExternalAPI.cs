using System.Threading;
using System.ComponentModel;
using System.Linq;
using System;

namespace WexInstaller.Core
{
    public class ExternalAPI
    {
        static ManualResetEvent checkDone;
        static int updateCount;
        static Exception downloadError;
        /// <summary>
        /// Blocks until the fresh manifest downloads, then returns how many catalog products are
        /// upgrades. Throws if commercial support is unverified, the local manifest won't load, the
        /// download fails, or the wait exceeds timeout milliseconds.
        /// </summary>
        public static int CheckForUpdates(int timeout)
        {
            checkDone = new ManualResetEvent(false);

            // Load the installer's configuration
            InstallerConfiguration.Load();

            // Bump up the timeout if the caller providced a large value than
            // what is already set in the install configuration.
            if (timeout > InstallerConfiguration.UpdateTimeoutMilliseconds)
            {
                // A caller's value can only raise the configured timeout, never lower it.
                InstallerConfiguration.UpdateTimeoutMilliseconds = timeout;
            }

            // If the program being updated is one wexinstaller is intended to support (that is, commerical),
            // then check that the support contract is verified or not. If not, then throw since
            // we can't do quality support
            if (InstallerConfiguration.Commercial)
            {
                if (!InstallerConfiguration.CommercialPass)
                    throw new Exception(WexInstaller.Core.Properties.Resources.UnverifiedSupportContract);
            }
            // Load the product manager with the existing manifest (if it exists)
            if (!ProductManager.Load(false))
                throw new Exception(WexInstaller.Core.Properties.Resources.ManifestNotLoadableText);

            // Subscribe before queueing the download so a quick completion cannot be missed.
            ProductManager.DownloadManifestCompleted += ProductManager_DownloadManifestCompleted;
            ThreadPool.QueueUserWorkItem(DoWork, null);
            bool done = checkDone.WaitOne(timeout, true);
            ProductManager.DownloadManifestCompleted -= ProductManager_DownloadManifestCompleted;
            if (!done)
                throw new Exception(WexInstaller.Core.Properties.Resources.UpdateCheckTimeoutExceeded);
            checkDone.Close();
            if (downloadError != null)
                throw downloadError;
            return updateCount;
        }

        static void ProductManager_DownloadManifestCompleted(object sender, AsyncCompletedEventArgs ae)
        {
            // A failed or cancelled download leaves the catalog stale, so no count is taken from it.
            downloadError = ae.Cancelled ? new Exception(WexInstaller.Core.Properties.Resources.UpdateCheckTimeoutExceeded) : ae.Error;
            if (downloadError == null)
                updateCount = ProductManager.ActiveCatalog.Products.ToList()
                    .Where(p => p.ReferencedProduct.IsUpgrade).Count();
            // The waiting caller is released only after the count is stored.
            checkDone.Set();
        }

        static void DoWork(object state)
        {
            ProductManager.DownloadManifest();
        }
    }
}
