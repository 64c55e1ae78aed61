/*
 * Appends lines made of the date and time, a bracketed level and the message to one log file. The
 * public methods only choose the level, and Write serializes callers on one lock so lines from
 * different threads don't interleave.
 */
using System;
using System.IO;

namespace WexInstaller.Core
{
  /// <summary>
  /// Writes the installer's log file, Logs\installer.log under the installer's home folder.
  /// </summary>
  public static class Logger
  {
    private static readonly object logLock = new object();

    public static string LogFile
    {
      get { return Path.Combine(Path.Combine(InstallerConfiguration.HomeDir, "Logs"), "installer.log"); }
    }

    public static void LogError(string message)
    {
      Write("Error", message);
    }

    public static void LogException(Exception ex)
    {
      Write("Exception", ex.ToString());
    }

    public static void LogInformation(string message)
    {
      Write("Info", message);
    }

    public static void LogTrace(string message)
    {
      Write("Trace", message);
    }

    public static void LogWarning(string message)
    {
      Write("Warning", message);
    }

    private static void Write(string level, string message)
    {
      lock (logLock)
      {
        try
        {
          // The Logs folder is created on every write, so logging works before anything else has
          // made it.
          Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
          File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine));
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
      }
    }
  }
}
