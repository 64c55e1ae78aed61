/*
 * Declares the delegate signatures for change, configuration UI, MSI action progress and
 * completion, chained installer, configuration and manifest download events, each taking the
 * sender first and its event argument second.
 */
namespace WexInstaller.Core
{
    using System;

    public delegate void OnChangeHandler(object sender, EventArgs e);

    /// <summary>
    /// Unlike the others, this carries a third show flag beside its argument object.
    /// </summary>
    public delegate void ProductConfigurationUIChangeHandler(object sender, ProductConfigurationUIChangeArgs pa, bool show);

    public delegate void ProductMSIActionCompleteHandler(object sender, ProductMSIActionCompletedEventArgs pe);

    public delegate void ProductMSIActionProgressHandler(object sender, ProductMSIActionProgressEventArgs pe);

    public delegate void ChainedInstallerUpdateEventHandler(object sender, ChainedInstallerEventArgs e);

    public delegate void ConfigurationEventHandler(object sender, ConfigurationEventArgs e);

    /// <summary>
    /// These two reuse framework argument types instead of custom ones.
    /// </summary>
    public delegate void DownloadManifestCompleteHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    public delegate void DownloadManifestProgressHandler(object sender, System.Net.DownloadProgressChangedEventArgs e);
}
