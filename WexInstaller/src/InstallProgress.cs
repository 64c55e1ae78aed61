/*
 * Runs the install step of the wizard. Activate lists each product that is chosen for install and
 * is an upgrade or has changes, and counts the downloads and installs still to do. Next starts
 * either the downloads or the install chain through BeginInvoke. Download completion handlers
 * count down leftToDownload, and once it reaches zero with installs remaining they start the
 * chain. Each MSI completion counts down leftToInstall and queues the next install, and at zero
 * InstallationFinished re-enables Next. Rows are looked up by product name, so each item's Name
 * must equal its Product.Name.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using WexInstaller.Controls;
using WexInstaller.Core;

namespace WexInstaller
{
	public partial class InstallProgress : InstallerPanel
	{
		/// <summary>
		/// Values double as StateImageIndex: Ok through Warning are 0 to 4, matching the order of
		/// the keys set on stateImages, and None (-1) clears the icon.
		/// </summary>
		private enum InstallProgressState
		{
			None = -1,
			Ok,
			Download,
			Installing,
			Problem,
			Warning
		}

		/// <summary>
		/// Last download percentage reported per product name; -1 means no progress event has
		/// arrived yet, which triggers the one-time "started from" log line.
		/// </summary>
		private Dictionary<string, int> progressLevels;
		/// <summary>
		/// True once there is nothing left to install; it makes Next advance past the page instead
		/// of executing again.
		/// </summary>
		private bool finished;
		/// <summary>
		/// Set by Next; Back only asks for confirmation while started and not finished.
		/// </summary>
		private bool started;
		/// <summary>
		/// Set when any installed product has a Controller; if still false at the end, the
		/// configuration pages are removed.
		/// </summary>
		private bool installedProductsNeedConfig;
		private int leftToDownload;
		private int leftToInstall;
		private int downloadErrorCount;
		/// <summary>
		/// Row of the product currently being installed; the MSI handlers write to it and lock on
		/// it.
		/// </summary>
		private ListViewItem installingItem;

		public InstallProgress()
		{   
			InitializeComponent();

			this.nextOk = true;
			this.installedProductsNeedConfig = false;
            this.progressLevels = new Dictionary<string,int>();
            ListViewHelper.EnableDoubleBuffer(this.productList);
		}

		public override void Activate()
		{
			// A finished page keeps its state on re-entry, so Next still reads the default text
			// and advances rather than executing.
			if (!this.finished)
			{
				this.started = false;
				this.nextOk = true;
                this.progressLevels.Clear();

                this.NextButton.Text = Properties.Resources.NextButtonExecuteText;
			}

			this.productList.Items.Clear();

			this.leftToDownload = 0;
			this.leftToInstall = 0;
			this.downloadErrorCount = 0;

            foreach (ProductCategory category in ProductManager.ProductCategories)
			{
                foreach (Product product in category.Products)
				{
					if (product.ShouldInstall)
					{
                        // Row layout used everywhere below: subitem 0 holds the state icon, 1 the
                        // title, 2 the status, 3 the progress or link, and 4 the notes.
                        if (product.IsUpgrade || (product.ProposedInstalled && product.HasChanges()))
						{
							if (!product.FoundLocal)
							{
								this.leftToDownload++;
							}

                            // Products already at the latest or a newer version are listed but not
                            // counted as installs.
                            if (product.CurrentState != ProductState.InstalledToLatest &&
                                product.CurrentState != ProductState.VersionNewer)
							{
								this.leftToInstall++;
							}

							ListViewItem item = new ListViewItem(string.Empty);

							item.Name = product.Name;
							item.Tag = product;

							item.SubItems.Add(product.TitleWithVersion);

                            // PostInitialize(false) runs only for these not-installed or failed
                            // states, before the status text is read.
                            if (product.CurrentState == ProductState.NotInstalled ||
                                product.CurrentState == ProductState.Error ||
                                product.CurrentState == ProductState.DownloadError ||
                                product.CurrentState == ProductState.DownloadWarning)
							{
                                product.PostInitialize(false);
							}
                            
                            item.SubItems.Add(Product.StateAsString(product.CurrentState));
							item.SubItems.Add(string.Empty);
							item.SubItems.Add(string.Empty);

							this.productList.Items.Add(item);
						}
					}
				}
			}

			// Example: if every listed product is InstalledToLatest, leftToInstall stays 0, so the
			// page is already finished and Next moves on.
			this.finished = (this.leftToInstall == 0);

			if (this.finished)
			{
                this.NextButton.Text = Properties.Resources.NextButtonDefaultText;
			}

			// Column 3 is the Progress column, where the embedded bar is drawn.
			this.productList.ProgressBarCol = 3;

			base.Activate();
		}

		public override bool Next()
		{
			if (!this.finished)
			{
				// Returning false keeps the wizard on this page; BeginInvoke lets the download or
				// install work start after Next returns.
				this.started = true;
				this.nextOk = false;
				this.backOk = false;

				this.NextButton.Text = Properties.Resources.NextButtonDefaultText;

				this.actionLabel.Visible = false;
				this.enableDetails.Visible = true;

				this.SignalChange();

				if (this.leftToDownload > 0)
				{
					this.BeginInvoke(new MethodInvoker(this.DownloadProducts));
				}
				else
				{
					this.BeginInvoke(new MethodInvoker(this.InstallNextPackage));
				}

				return false;
			}

			return base.Next();
		}

		public override bool Back()
		{
			lock (this)
			{
				// Outside a running execution (not started, or finished) control falls through to
				// base.Back without a prompt.
				if (this.started && !this.finished)
				{
					if (this.leftToDownload == 0 && this.leftToInstall == 0)
					{
						return base.Back();
					}
					else if (this.leftToDownload > 0)
					{
                        DialogResult result = MessageBox.Show(Properties.Resources.ConfirmStopDownloadsAndGoBack, Properties.Resources.ConfirmCancellationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

						if (result == DialogResult.Yes)
						{
							// After Yes, the pending product actions are cancelled and control
							// falls through to base.Back below.
							this.Cancel();
                            this.NextButton.Text = Properties.Resources.NextButtonDefaultText;
						}
						else
						{
							return false;
						}
					}
					else
					{
                        DialogResult result = MessageBox.Show(Properties.Resources.ConfirmStopInstallationAndGoBack, Properties.Resources.ConfirmCancellationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

						if (result == DialogResult.Yes)
						{
							this.Cancel();
                            this.NextButton.Text = Properties.Resources.NextButtonDefaultText;
						}
						else
						{
							return false; 
						}
					}
				}
			}

			return base.Back();
		}

		public override bool Cancel()
		{
			// Every listed product's Tag is cast to Product and its actions are cancelled, whether
			// or not it had started.
			foreach (ListViewItem item in this.productList.Items)
			{
                Product product = item.Tag as Product;

                product.CancelActions();
			}

      return base.Cancel();
		}

		private void AddToDetailsText(int index, string message)
		{
			// Row indexes are zero-based but shown one-based; row 0 logs "1: message".
			this.detailsText.AppendText(string.Format("{0}: {1}{2}", index + 1, message, Environment.NewLine));
		}

		private void DownloadProducts()
		{
            foreach (ListViewItem item in this.productList.Items)
			{
                Product product = item.Tag as Product;

				// Download any needed products first 
				if (!product.FoundLocal)
				{
                    ProductManager.DownloadStarted = true;

					// Removed first, so a page run again listens once.
					product.DownloadProductProgressChanged -= this.DownloadProductProgressChanged;
					product.DownloadProductCompleted -= this.DownloadProductCompleted;
					product.DownloadProductProgressChanged += this.DownloadProductProgressChanged;
					product.DownloadProductCompleted += this.DownloadProductCompleted;

					// The -1 entry marks "no progress yet"; Activate clears the dictionary while
					// the page is unfinished so each name is added once per run.
					this.progressLevels.Add(product.Name, -1);

					product.Download();
				}
			}
		}

		private void DownloadProductCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
            Product product = sender as Product;

			ListViewItem[] items = this.productList.Items.Find(product.Name, false);

			if (items.Length == 0)
			{
				return;
			}

			ListViewItem item = items[0];

			item.SubItems[2].Text = Product.StateAsString(product.CurrentState);

            // A failed download will not be installed, so leftToInstall drops here, and the
            // progress column becomes a retry link that productList_LinkActivate handles.
            if (product.CurrentState == ProductState.DownloadError ||
                product.CurrentState == ProductState.Error ||
                product.CurrentState == ProductState.DownloadWarning)
			{
				item.StateImageIndex = (int)InstallProgressState.Problem;
				this.downloadErrorCount++;
				this.leftToInstall--;

				item.SubItems[4].Text = e.Error.Message;
				item.SubItems[3].Text = ListViewWex.LinkMarker + WexInstaller.Properties.Resources.TryAgainLink + ListViewWex.LinkMarker;
			}
			else
			{
				item.StateImageIndex = (int)InstallProgressState.None;
				item.SubItems[3].Text = string.Empty;
			}

			this.AddToDetailsText(item.Index, string.Format("Download of product '{0}' {1}", product.Name, item.SubItems[2].Text));

			lock (this)
			{
				// Example: three downloads, one fails; after the third completion leftToDownload
				// is 0 and downloadErrorCount is 1, so the user is asked before installing.
				this.leftToDownload--;

				// If downloads are finished and there are still installs to do
				if (this.leftToDownload == 0 && this.leftToInstall > 0)
				{
					// If there have been any downloads that ended in error, have the user decide how to proceed
					if (this.downloadErrorCount > this.leftToDownload)
					{
                        DialogResult result = MessageBox.Show(Properties.Resources.ContinueAfterDownloadErrorText, Properties.Resources.ConfirmContinueTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

						if (result == DialogResult.Yes)
						{
							foreach (ListViewItem i in this.productList.Items)
							{
                                Product p = i.Tag as Product;

                                if (p.CurrentState == ProductState.DownloadError ||
                                    p.CurrentState == ProductState.Error ||
                                    p.CurrentState == ProductState.DownloadWarning)
								{
									// On Yes, the retry links of failed rows are replaced by "--".
									i.SubItems[3].Text = "--";
								}
							}
						}
						else
						{
							// On No, no install is queued, so the page stays in its started state.
							return;
						}
					}

					this.BeginInvoke(new MethodInvoker(this.InstallNextPackage));
				}
			}
		}

		private void DownloadProductProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
            Product product = sender as Product;

			ListViewItem[] items = this.productList.Items.Find(product.Name, false);

			if (items.Length == 0)
			{
				return;
			}

			ListViewItem item = items[0];

            if (this.progressLevels[product.Name] == -1)
			{
                string downloadFrom = (e.UserState == null) ? "unknown" : e.UserState.ToString();

				this.AddToDetailsText(item.Index, string.Format("Download of product '{0}' started from {1}", product.Name, downloadFrom));
			}

			this.progressLevels[product.Name] = e.ProgressPercentage;

			// The download icon is set only once bytes have arrived, and only if it is not already
			// showing.
			if (item.StateImageIndex != (int)InstallProgressState.Download && e.BytesReceived > 0)
			{
				item.StateImageIndex = (int)InstallProgressState.Download;
			}
            
			item.SubItems[2].Text = Product.StateAsString(product.CurrentState);
            item.SubItems[3].Text = string.Format(Properties.Resources.StatusPercentage, e.ProgressPercentage);
		}

		private void InstallNextPackage()
		{
            foreach (ListViewItem item in this.productList.Items)
			{
                Product product = item.Tag as Product;

                // Only the first row in list order whose state is one of these install-ready
                // states is started; the completion handler calls this method again for the next.
                if (product.CurrentState == ProductState.NeedsInstall ||
                    product.CurrentState == ProductState.Downloaded ||
                    product.CurrentState == ProductState.NeedsUpgrade ||
                    product.CurrentState == ProductState.Conflict)
				{
                    ProductManager.InstallationStarted = true;

					this.installingItem = item;

					// The single owner-drawn progress bar is moved to the row being installed and
					// reset.
					this.productList.ProgressBarRow = this.installingItem.Index;
					this.productList.ShowProgressBar = true;
					this.productList.ProgressBar.Value = 0;

					// Handlers are removed before being added so a product started again still has
					// one subscription.
					product.ProductMSIActionProgressChanged -= this.ProductMSIActionProgressChanged;
					product.ProductMSIActionCompleted -= this.ProductMSIActionCompleted;
					product.ProductMSIActionProgressChanged += this.ProductMSIActionProgressChanged;
					product.ProductMSIActionCompleted += this.ProductMSIActionCompleted;

					product.MakeChanges();

					break;
				}
			}
		}

		private void InstallationFinished()
		{
		    productList.ShowProgressBar = false;

			// The "Configuration" pages are removed only when no installed product had a
			// Controller.
			if (!this.installedProductsNeedConfig)
			{
				(base.ParentControl as InstallWizardControl).RemoveConfigPages("Configuration");
			}

			this.nextOk = true;
			this.finished = true;
			
            this.SignalChange();

            ProductManager.InstallationFinished = true;
		}

        private void ProductMSIActionProgressChanged(object sender, ProductMSIActionProgressEventArgs pe)
		{
            Product product = sender as Product;

            ListViewItem item = this.productList.Items.Find(product.Name, false)[0];

            // Only non-verbose messages go to the details log, while every event updates the
            // progress.
            if (!pe.Verbose)
            {
                this.AddToDetailsText(item.Index, pe.Message);
            }

			lock (this.installingItem)
			{
				// A 0% event marks the start of the action, so the icon and status change to
				// installing.
				if (pe.ProgressPercentage == 0)
				{
					this.installingItem.StateImageIndex = (int)InstallProgressState.Installing;
					this.installingItem.SubItems[2].Text = Product.StateAsString(product.CurrentState);
				}

				this.installingItem.SubItems[3].Text = string.Format(Properties.Resources.StatusPercentage, pe.ProgressPercentage);
				this.productList.ProgressBar.Value = pe.ProgressPercentage;
			}
		}

        private void ProductMSIActionCompleted(object sender, ProductMSIActionCompletedEventArgs pe)
		{
            Product product = sender as Product;

            ListViewItem item = this.productList.Items.Find(product.Name, false)[0];


			this.AddToDetailsText(item.Index, "Final actions.");

			lock (this.installingItem)
			{
				// Icon choice: cancelled gives Warning, an error gives Problem, and success gives
				// Ok.
				if (pe.Cancelled)
				{
					this.installingItem.StateImageIndex = (int)InstallProgressState.Warning;
				}
				else if (pe.Error != null)
				{
					this.installingItem.StateImageIndex = (int)InstallProgressState.Problem;
				}
				else
				{
					this.installingItem.StateImageIndex = (int)InstallProgressState.Ok;
				}

                this.installingItem.SubItems[2].Text = Product.StateAsString(product.CurrentState);
				this.installingItem.SubItems[3].Text = string.Empty;
			}

			this.AddToDetailsText(item.Index, this.installingItem.SubItems[2].Text);

            // A Controller marks the product as needing configuration, and its PostAction runs
            // right after the install.
            if (product.Controller != null)
            {
                this.installedProductsNeedConfig = true;
                product.Controller.PostAction();
            }

			lock (this)
			{
				// Each completion either starts the next install or, at zero, finishes the page. A
				// cancelled install ends the chain.
				this.leftToInstall--;

				if (pe.Cancelled)
				{
					return;
				}

				if (this.leftToInstall > 0)
				{
					this.BeginInvoke(new MethodInvoker(this.InstallNextPackage));
				}
				else
				{
					this.InstallationFinished();
				}
			}
		}

		private void enableDetails_Click(object sender, EventArgs e)
		{
			this.detailsText.Visible = !this.detailsText.Visible;
			// The spacer follows the text box so a 6-pixel gap appears between the list and the
			// details only when they are shown.
			this.spacer.Visible = this.detailsText.Visible;
			this.enableDetails.Text = (this.detailsText.Visible) ? "< &Hide Details" : "&Show Details >";
		}

		private void productList_LinkActivate(object sender, LinkActivationEventArgs e)
		{
            Product product = e.Item.Tag as Product;

			if (product != null)
			{
                // Only rows whose download failed are retried.
                if (product.CurrentState == ProductState.DownloadError ||
                    product.CurrentState == ProductState.Error ||
                    product.CurrentState == ProductState.DownloadWarning)
				{
					// The counters undo what the failed completion did. Example: after a failure
					// leftToDownload is 0 and leftToInstall 2; retry makes them 1 and 3, and a
					// successful completion brings leftToDownload back to 0 and starts installing.
					this.leftToDownload++;
					this.leftToInstall++;
					this.downloadErrorCount--;

					e.SubItem.Text = "Trying";
					e.Item.SubItems[4].Text = "";

					product.Download();
				}
			}
		}
	}
}
