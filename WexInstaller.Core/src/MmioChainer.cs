/*
 * Creates a named memory-mapped section and a named auto-reset event that a child installer writes
 * progress into. It then watches both, along with the child process, until the shared data says
 * done or the process ends. Results are reported to an IProgressObserver.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using MySQL.Utilities.SysUtils;
using Microsoft.Win32.SafeHandles;
using System.Diagnostics;

namespace WexInstaller.Core
{
  public class MmioChainer : MmioChainerBase
	{
    public MmioChainer(string sectionName, string eventName) :
      base(CreateMapping(sectionName), CreateEvent(eventName))
    { 
      Init(eventName);
    }

    private static IntPtr CreateMapping(string sectionName)
    {
      // INVALID_HANDLE_VALUE makes the Win32 call back the section with the paging file, sized to
      // hold one MmioDataStructure.
      return Win32.CreateFileMapping(Win32.INVALID_HANDLE_VALUE, IntPtr.Zero,
              Win32.FileMapProtection.PageReadWrite,
              0, Marshal.SizeOf(typeof(MmioDataStructure)), sectionName);
    }

    private static EventWaitHandle CreateEvent(string name)
    {
      AutoResetEvent auto = new AutoResetEvent(false);
      auto.Close();
      GC.ReRegisterForFinalize(auto);
      IntPtr waitEvent = Win32.CreateEvent(IntPtr.Zero, false, false, name);
      // The managed event's own handle was closed above; the object now wraps the named native
      // event and owns it, so WaitAny can wait on it.
      auto.SafeWaitHandle = new SafeWaitHandle(waitEvent, true);
      return auto;
    }

    /// <summary>
    /// Monitors the progress only, does not do the setting of progress!
    /// </summary>
    public void Run(Process process, IProgressObserver observer)
    {
      AutoResetEvent processEvent = new AutoResetEvent(false);
      processEvent.SafeWaitHandle.Close();
      // ownsHandle is false, so closing processEvent does not close the Process object's handle.
      processEvent.SafeWaitHandle = new SafeWaitHandle(process.Handle, false);
      EventWaitHandle[] processAndEvent = { processEvent, EventHandle};
      
      while (!Done)
      {
        int result = WaitHandle.WaitAny(processAndEvent, 200);
        switch (result)
        {
          case WaitHandle.WaitTimeout:
            break;
          case 0: // process done
            if (!Done)
            { // process ended w/o setting result!
              // E_PENDING is the value Init writes, so a child that exits without storing a result
              // is reported as E_FAIL.
              if (Result == Win32.HRESULT.E_PENDING)
                observer.Finished(Win32.HRESULT.E_FAIL);
              else
                observer.Finished(Result);
              processEvent.Close();
              return;
            }
            break;
          case 1: // progress received
            observer.OnProgress(Progress);
            break;
        }
      }
      observer.Finished(Result);
      processEvent.Close();
    }
  }
}
