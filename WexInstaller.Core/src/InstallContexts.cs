#pragma warning disable 1591

using System;

namespace WexInstaller.Core
{
  /// <summary>
  /// Structure to pass data between the main program and the UI and to
  /// pass data back from the callback context.  This should be updated
  /// just prior to making callbacks and/or grabbed after the call
  /// returns.  Care should be taken with the condition variable, but it
  /// should only really be modified by the main application or the UI
  /// depending on the context.
  /// </summary>
  internal struct InstallUIContext
  {
    /// <summary>
    /// Field kept public, unlike the rest, which go through properties.
    /// </summary>
    public PackageParameters packageParameters;

    /// <summary>
    /// This is a struct, so a copy passed to a callback does not change the caller's copy; changes
    /// must be copied back after the call returns.
    /// </summary>
    private bool forwardProgress;       // whether we need to forward progress to the parent
    private bool scriptInProgress;      // scriptInProgress for progress messages
    /// <summary>
    /// Stored as int flags rather than bool, matching the integer values used by the caller.
    /// </summary>
    private int enableActionData;       // whether to display action data in message
    /// <summary>
    /// Read by the UI to decide whether a cancel may be offered.
    /// </summary>
    private int cancelInstall;          // track if cancel can be done
    private string currentAction;       // custom action we are currently in (if any)
    private uint langid;				// only one lang id 
    /// <summary>
    /// Progress and ProgressTotal together give the fraction used for time-remaining estimates, for
    /// example 250 of 1000 ticks is a quarter done.
    /// </summary>
    private int progressTotal;          // total number of progress ticks for time remaining statistics
    private int progress;               // progress so far
    /// <summary>
    /// Kept apart from Progress because the traditional progress bar moves by its own position.
    /// </summary>
    private int curPos;                 // used to track current position with the traditional progress bar

    // Message
    private InstallMessage messageType; // message type with the Message below
    /// <summary>
    /// Holds a format string that is filled in before display and paired with MessageType.
    /// </summary>
    private string message;				// message format string 
    private string caption;				// message box caption

    public bool ForwardProgress
    {
      set { this.forwardProgress = value; }
      get { return this.forwardProgress; }
    }

    public bool ScriptInProgress
    {
      set { this.scriptInProgress = value; }
      get { return this.scriptInProgress; }
    }

    public int EnableActionData
    {
      set { this.enableActionData = value; }
      get { return this.enableActionData; }
    }

    public int CancelInstall
    {
      set { this.cancelInstall = value; }
      get { return this.cancelInstall; }
    }

    public string CurrentAction
    {
      set { this.currentAction = value; }
      get { return this.currentAction; }
    }

    public uint Langid
    {
      set { this.langid = value; }
      get { return this.langid; }
    }

    public int ProgressTotal
    {
      set { this.progressTotal = value; }
      get { return this.progressTotal; }
    }

    public int Progress
    {
      set { this.progress = value; }
      get { return this.progress; }
    }

    public int CurrentPosition
    {
      set { this.curPos = value; }
      get { return this.curPos; }
    }

    public InstallMessage MessageType
    {
      set { this.messageType = value; }
      get { return this.messageType; }
    }

    public string Message
    {
      set { this.message = value; }
      get { return this.message; }
    }

    public string Caption
    {
      set { this.caption = value; }
      get { return this.caption; }
    }
  }

  /// <summary>
  /// EventArgs class the exe and engine use to share data while processing
  /// a chained install.
  /// </summary>
  public class ChainedInstallerEventArgs : EventArgs
  {
    public ChainedInstallerAction Action { get; set; }

    public string Message { get; set; }

    public string Details { get; set; }

    /// <summary>
    /// ProgressMin and ProgressMax are set only by ProgressSetRange actions; other actions leave
    /// them at zero.
    /// </summary>
    public int ProgressMin { get; set; }

    public int ProgressMax { get; set; }

    public int ProgressStep { get; set; }

    public int ProgressPosition { get; set; }

    public uint ExitCode { get; set; }

    /// <summary>
    /// A listener sets this to true to ask the sender to abort; the sender clears it before each
    /// event.
    /// </summary>
    public bool Cancel { get; set; }
  }
}
#pragma warning restore 1591
