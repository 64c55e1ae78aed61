using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using WexInstaller.Core.Properties;

namespace WexInstaller.Core
{
  /// <summary>
  /// Configures a product after it was installed, on a worker thread, and reports through
  /// Configured; TimeOutOccurred fires when the work takes longer than ConfigurationTimeOutInterval.
  /// </summary>
  public abstract class ProductConfigurationController
  {
    private System.Threading.Timer timeOutTimer;
    private AsyncOperation operation;
    private volatile bool cancelled;

    protected ProductConfigurationController(Product product)
    {
      Product = product;
      Pages = new List<UserControl>();
      ConfigurationTimeOutInterval = 180000;
    }

    public event ConfigurationEventHandler Configured;
    public event EventHandler<TimeOutEventArgs> TimeOutOccurred;
    public event ProductConfigurationUIChangeHandler ProductConfigurationUIChangeRequest;

    public Product Product { get; private set; }
    public ConfigState CurrentState { get; protected set; }
    public List<UserControl> Pages { get; private set; }
    public int NumPages { get { return Pages.Count; } }
    public bool ConfigurationMonitoringEnabled { get; set; }
    public int ConfigurationTimeOutInterval { get; set; }

    /// <summary>
    /// Reads the product's configuration on this machine.
    /// </summary>
    public abstract void Initialize(bool reinitialize);

    /// <summary>
    /// Does the configuration; runs on a worker thread.
    /// </summary>
    protected abstract void ConfigureProduct();

    /// <summary>
    /// Readies the product to be configured again.
    /// </summary>
    public virtual void PreAction()
    {
      CurrentState = ConfigState.Uninitialized;
    }

    /// <summary>
    /// Rereads the configuration after Windows Installer changed the product.
    /// </summary>
    public virtual void PostAction()
    {
      Initialize(false);
    }

    public void Configure()
    {
      cancelled = false;
      CurrentState = ConfigState.Working;
      // The operation is captured on the calling thread, so ReportProgress and TimedOut post back
      // to that context. It must exist before the work item is queued, because the worker reports
      // through it.
      operation = AsyncOperationManager.CreateOperation(null);
      if (ConfigurationMonitoringEnabled)
        timeOutTimer = new System.Threading.Timer(TimedOut, null, ConfigurationTimeOutInterval, Timeout.Infinite);
      ThreadPool.QueueUserWorkItem(o =>
      {
        try
        {
          ConfigureProduct();
          // A cancelled run ends in Error even when ConfigureProduct returns normally.
          CurrentState = cancelled ? ConfigState.Error : ConfigState.Finalized;
        }
        catch (Exception ex)
        {
          Logger.LogException(ex);
          CurrentState = ConfigState.Error;
          ReportProgress(ConfigurationEventType.Failed, 100, ex.Message);
        }
        // The timer is stopped before EndWork is posted, so a timeout cannot be raised after the
        // work has ended. On an exception, Failed is posted first and EndWork still follows.
        StopTimer();
        ReportProgress(ConfigurationEventType.EndWork, 100, string.Format("Configuration of {0} ended.", Product.Title));
      });
    }

    public void Cancel()
    {
      cancelled = true;
      StopTimer();
    }

    /// <summary>
    /// This only has an effect while a monitored run still holds a timer. It restarts the full
    /// interval from now.
    /// </summary>
    public void ConfigurationTimeOutRestart()
    {
      if (timeOutTimer != null)
        timeOutTimer.Change(ConfigurationTimeOutInterval, Timeout.Infinite);
    }

    protected bool Cancelled
    {
      get { return cancelled; }
    }

    protected void ReportProgress(ConfigurationEventType type, int percentComplete, string details)
    {
      ConfigurationEventArgs args = new ConfigurationEventArgs(type, percentComplete, details);
      operation.Post(o =>
      {
        if (Configured != null)
          Configured(this, args);
      }, null);
    }

    private void StopTimer()
    {
      if (timeOutTimer != null)
        timeOutTimer.Dispose();
      // Setting the field to null makes a later restart or stop a no-op.
      timeOutTimer = null;
    }

    private void TimedOut(object state)
    {
      TimeOutEventArgs args = new TimeOutEventArgs(Product.TitleWithVersion, Resources.GenericProductConfigDelayedText, Logger.LogFile);
      operation.Post(o =>
      {
        // The state is checked on the posting context, so a timeout that races with completion is
        // dropped.
        if (TimeOutOccurred != null && CurrentState == ConfigState.Working)
          TimeOutOccurred(this, args);
      }, null);
    }
  }
}
