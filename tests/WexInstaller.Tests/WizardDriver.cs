using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WexInstaller.Tests
{
  /// <summary>
  /// Drives a wizard of the main window as its user would: sets the page's controls and presses
  /// its Next button, letting the window handle its messages meanwhile.
  /// </summary>
  public sealed class WizardDriver
  {
    private readonly Control wizard;

    public WizardDriver(MainForm form)
    {
      Form = form;
      wizard = form.Controls.Cast<Control>().Single();
      NextButton = (Button)wizard.Controls.Find("Next", true).Single();
    }

    public MainForm Form { get; private set; }
    public Button NextButton { get; private set; }

    public InstallerPanel Panel
    {
      get
      {
        InstallWizardControl install = wizard as InstallWizardControl;
        return install != null ? install.CurrentPanel : ((TabControl)wizard.Controls.Find("wizardPages", true).Single()).SelectedTab.Controls[0] as InstallerPanel;
      }
    }

    public T Find<T>(string name) where T : Control
    {
      return (T)Panel.Controls.Find(name, true).Single();
    }

    private static readonly BlockingCollection<Action> uiWork = new BlockingCollection<Action>();

    static WizardDriver()
    {
      Thread ui = new Thread(() =>
      {
        foreach (Action work in uiWork.GetConsumingEnumerable())
          work();
      });
      ui.IsBackground = true;
      ui.SetApartmentState(ApartmentState.STA);
      ui.Start();
    }

    /// <summary>
    /// Runs a test on the one thread that owns every window, as the program has one, with the
    /// synchronization context that Application.Run would give it.
    /// </summary>
    public static void OnUiThread(Action test)
    {
      Exception error = null;
      ManualResetEvent done = new ManualResetEvent(false);
      uiWork.Add(() =>
      {
        try
        {
          SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
          test();
        }
        catch (Exception e)
        {
          error = e;
        }
        finally
        {
          done.Set();
        }
      });
      done.WaitOne();
      if (error != null)
        ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>
    /// Handles the window's messages until the condition holds.
    /// </summary>
    public static void Until(Func<bool> condition, Func<string> state = null)
    {
      Stopwatch watch = Stopwatch.StartNew();
      while (!condition())
      {
        Assert.True(watch.ElapsedMilliseconds < 60000, "The wizard did not get there in time. " + (state == null ? string.Empty : state()));
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    private string Describe()
    {
      return string.Format("On {0}, Next '{1}' enabled {2}.", Panel, NextButton.Text, NextButton.Enabled);
    }

    /// <summary>
    /// Presses Next once it is enabled.
    /// </summary>
    public void Next()
    {
      Until(() => NextButton.Enabled, Describe);
      NextButton.PerformClick();
      Application.DoEvents();
    }

    /// <summary>
    /// Hands every modal window that opens from now on, a message box or a dialog, to handle,
    /// until the returned timer is disposed.
    /// </summary>
    public static IDisposable OnModal(Action<Form> handle)
    {
      System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
      timer.Tick += (sender, e) =>
      {
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
          handle(box);
      };
      timer.Start();
      return timer;
    }

    /// <summary>
    /// Answers every message box that opens from now on, until the returned timer is disposed.
    /// </summary>
    public static IDisposable Answer(DialogResult answer)
    {
      return OnModal(box =>
      {
        if (box.GetType().DeclaringType == typeof(MessageBox))
          box.DialogResult = answer;
      });
    }

    /// <summary>
    /// Presses Next until the wizard shows a page of type T.
    /// </summary>
    public T NextTo<T>() where T : InstallerPanel
    {
      Next();
      Until(() => Panel is T, Describe);
      return (T)Panel;
    }
  }
}
