/*
 * Runs an external setup program as a chained child and relays its progress as
 * ChainedInstallerEventArgs through the Updated event. The child gets the shared section name on
 * its command line. The inherited MmioChainer code watches the section and the process, and calls
 * OnProgress and Finished, which turn those callbacks into events. A listener may cancel any
 * update, which aborts the child.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MySQL.Utilities.SysUtils;
using Microsoft.Win32.SafeHandles;
using System.Diagnostics;

namespace WexInstaller.Core
{
  public class ExternalInstaller : MmioChainer, IProgressObserver
  {
    private string file, arguments;

    public ExternalInstaller(string file, string arguments) : 
      base("MySQLInstallerSection", "MySQLInstallerEvent")
    { 
      this.file = file;
      // The section name must match the one passed to the base constructor so that the child opens
      // the same shared memory.
      this.arguments = " /pipe MySQLInstallerSection " + arguments;
    }

    public Win32.HRESULT Run()
    {
      ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();

      args.Action = ChainedInstallerAction.ProgressSetRange;
      args.ProgressMin = 0;
      // 255 matches the byte range of the shared progress value that OnProgress forwards, and the
      // final position set in Finished.
      args.ProgressMax = 255;
      args.ProgressPosition = 0;
      SendUpdate(args);

      args.Action = ChainedInstallerAction.StartInstallation;
      args.ProgressPosition = 0;
      SendUpdate(args);

      ProcessStartInfo psi = new ProcessStartInfo(file, arguments);
      psi.UseShellExecute = false;
      exited = false;
      Process setupProcess = Process.Start(psi);
      setupProcess.Exited += new EventHandler(setupProcess_Exited);
      setupProcess.EnableRaisingEvents = true;
      // Blocks until the shared data reports done or the process exits; the loop below then also
      // waits for the Exited event before Result is read.
      Run(setupProcess, this);
      while (!exited)
      {
        Thread.Sleep(500);
      }
      return Result;
    }

    private bool exited = false;

    void setupProcess_Exited(object sender, EventArgs e)
    {
        exited = true;
    }

    public override void Abort()
    {
      base.Abort();
      ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();
      args.Action = ChainedInstallerAction.EndInstallation;
      args.Message = "Setup aborted";
      SendUpdate(args);
    }

    #region IProgressObserver Members

    public void OnProgress(byte progress)
    {
      ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();
      args.Action = ChainedInstallerAction.ProgressSetPosition;
      args.ProgressPosition = progress;
      SendUpdate(args);
    }

    public void Finished(Win32.HRESULT result)
    {
      ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();
      args.Action = ChainedInstallerAction.EndInstallation;
      args.ExitCode = (uint)result;
      // Moves the bar to the top of the 0..255 range set at the start of Run.
      args.ProgressPosition = 255;
      SendUpdate(args);
    }

    #endregion

    public event ChainedInstallerUpdateEventHandler Updated;

    protected void SendUpdate(ChainedInstallerEventArgs c)
    {
      c.Cancel = false;

      if (Updated != null)
        Updated(this, c);

      // A listener setting Cancel aborts the chained setup; that also sends EndInstallation
      // through this method again, which is not aborted once more.
      if (c.Cancel && c.Action != ChainedInstallerAction.EndInstallation)
        Abort();
    }
  }
}
