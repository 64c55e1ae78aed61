/*
 * Installs, changes or removes a list of Windows Installer packages one after another, in the
 * order they were added, with Windows Installer's own UI switched off. Install registers
 * HandleMessage as the external UI handler for the whole run and creates a fresh context per
 * package. HandleMessage records each message in that context, turns it into an Updated event
 * through SendUpdate, and reads the listener's Cancel flag to decide what to answer. Install must
 * run before any message arrives, because HandleMessage reads the context that Install sets.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WexInstaller.Core
{
  /// <summary>
  /// Runs Windows Installer packages one after another and reports their messages and progress
  /// through Updated.
  /// </summary>
  public class ChainedInstaller
  {
    /// <summary>
    /// Matches the "number: value" pairs in a progress message's text; the value may be negative.
    /// </summary>
    private static readonly Regex progressFields = new Regex(@"(\d+):\s*(-?\d+)");
    private List<PackageParameters> packages = new List<PackageParameters>();
    /// <summary>
    /// Replaced for each package and shared with HandleMessage, which keeps the current action and
    /// the progress counters in it.
    /// </summary>
    private InstallUIContext context;
    /// <summary>
    /// Held in a field so the delegate stays alive while msi.dll holds a pointer to it; a collected
    /// delegate would crash the callback.
    /// </summary>
    private InstallUIHandler handler;

    public event ChainedInstallerUpdateEventHandler Updated;

    /// <summary>
    /// The log file each package appends to; none when null.
    /// </summary>
    public string LogFile { get; set; }

    public void AddPackage(PackageParameters package)
    {
      packages.Add(package);
    }

    /// <summary>
    /// Runs every package and returns one result per package, in the order they were added.
    /// </summary>
    public MSIEnumError[] Install()
    {
      MSIEnumError[] results = new MSIEnumError[packages.Count];
      IntPtr window = IntPtr.Zero;
      // With the internal UI off, messages reach only the external handler set on the next line.
      MsiInterop.MsiSetInternalUI(MsiInterop.UILevelNone, ref window);
      handler = new InstallUIHandler(HandleMessage);
      MsiInterop.MsiSetExternalUI(handler, MsiInterop.MessageFilter, IntPtr.Zero);
      try
      {
        for (int i = 0; i < packages.Count; i++)
        {
          // A new context per package, so the progress total of one package does not carry into
          // the next.
          context = new InstallUIContext();
          context.packageParameters = packages[i];
          SendUpdate(ChainedInstallerAction.InstallingTo, packages[i].Path, 0);
          // Logging is switched on again before each package, in append mode, so all packages
          // write to the one file.
          if (LogFile != null)
            MsiInterop.MsiEnableLog(MsiInterop.LogModeVerbose, LogFile, MsiInterop.LogAttributesAppend);

          // A null command line is passed as an empty string.
          string commandLine = packages[i].CommandLine ?? string.Empty;
          switch (packages[i].Action)
          {
            case InstallAction.Removing:
              // For removal and change, Path holds an installed product's code rather than a
              // package file.
              results[i] = MsiInterop.MsiConfigureProductEx(packages[i].Path, 0, InstallState.Absent, commandLine);
              break;
            case InstallAction.Changing:
              results[i] = MsiInterop.MsiConfigureProductEx(packages[i].Path, 0, InstallState.Default, commandLine);
              break;
            default:
              results[i] = MsiInterop.MsiInstallProduct(packages[i].Path, commandLine);
              break;
          }

          ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();
          args.Action = ChainedInstallerAction.EndInstallation;
          args.ExitCode = (uint)results[i];
          args.ProgressPosition = 100;
          // Reported once per package, after Windows Installer returns, with its exit code and a
          // full bar.
          OnUpdated(args);
        }
      }
      finally
      {
        // Runs even when a call throws, so the handler and the log are not left registered for
        // later Windows Installer calls.
        MsiInterop.MsiSetExternalUI(null, 0, IntPtr.Zero);
        if (LogFile != null)
          MsiInterop.MsiEnableLog(0, null, 0);
      }
      return results;
    }

    /// <summary>
    /// The external UI handler: turns Windows Installer's messages into updates. Returns 2
    /// (IDCANCEL) when a listener cancelled, 1 (IDOK) otherwise.
    /// </summary>
    private int HandleMessage(IntPtr unused, uint messageType, string message)
    {
      // The message type is in the high byte; the lower bits carry flags that the switch ignores.
      InstallMessage type = (InstallMessage)(messageType & 0xFF000000);
      context.MessageType = type;
      context.Message = message;
      ChainedInstallerEventArgs args = null;
      switch (type)
      {
        case InstallMessage.ActionStart:
          context.CurrentAction = message;
          args = SendUpdate(ChainedInstallerAction.ExecutingCommand, message, Percent());
          break;
        case InstallMessage.Progress:
          MatchCollection fields = progressFields.Matches(message ?? string.Empty);
          // Fewer than two fields: no update is sent, args stays null and the handler answers 1.
          if (fields.Count < 2)
            break;
          int field1 = int.Parse(fields[0].Groups[2].Value);
          int field2 = int.Parse(fields[1].Groups[2].Value);
          // A first field of 0 resets the bar and makes the second field the total; 2 adds the
          // second field as ticks done. Any other first field changes nothing but still sends an
          // update. Example: "1: 0 2: 5000" sets the total to 5000, then "1: 2 2: 250" gives 250,
          // which is 5%.
          if (field1 == 0)
          {
            context.ProgressTotal = field2;
            context.Progress = 0;
          }
          else if (field1 == 2)
          {
            context.Progress += field2;
          }
          args = SendUpdate(ChainedInstallerAction.ProgressSetPosition, null, Percent());
          break;
        case InstallMessage.Info:
        case InstallMessage.Warning:
        case InstallMessage.Error:
          args = SendUpdate(ChainedInstallerAction.ExecutingCommand, message, Percent());
          args.Details = message;
          break;
      }
      // Answering IDCANCEL makes Windows Installer stop, and the call in Install then returns
      // InstallUserExit.
      return (args != null && args.Cancel) ? 2 : 1;
    }

    private int Percent()
    {
      if (context.ProgressTotal <= 0)
        return 0;
      // Integer percent, capped at 100 when the ticks exceed the total; for example, 2600 of 5000
      // gives 52.
      return Math.Min(100, context.Progress * 100 / context.ProgressTotal);
    }

    private ChainedInstallerEventArgs SendUpdate(ChainedInstallerAction action, string message, int position)
    {
      ChainedInstallerEventArgs args = new ChainedInstallerEventArgs();
      args.Action = action;
      args.Message = message;
      args.ProgressMin = 0;
      args.ProgressMax = 100;
      args.ProgressPosition = position;
      OnUpdated(args);
      return args;
    }

    private void OnUpdated(ChainedInstallerEventArgs args)
    {
      if (Updated != null)
        Updated(this, args);
    }
  }
}
