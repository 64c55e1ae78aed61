/*
 * Holds a view of the shared section that a chained installer writes to, and exposes its fields as
 * properties. Every read copies the whole structure out of the view with PtrToStructure, so each
 * access sees the latest contents. Every write copies the structure out, changes some fields and
 * copies it back. The view is mapped in the constructor and must exist before Init, Abort or any
 * property is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using MySQL.Utilities.SysUtils;
using Microsoft.Win32.SafeHandles;

namespace WexInstaller.Core
{
  public class MmioChainerBase : IDisposable
  {
    private IntPtr fileMappingHandle;
    private EventWaitHandle signal;
    private IntPtr nativeData;

    public virtual void Dispose()
    {
      Win32.UnmapViewOfFile(nativeData);
      Win32.CloseHandle(fileMappingHandle);
    }

    public MmioChainerBase(IntPtr mappingHandle, EventWaitHandle waitEvent)
    {
      this.fileMappingHandle = mappingHandle;
      this.signal = waitEvent;
      // Maps the view before the derived constructor calls Init, which writes through nativeData.
      MapView();
    }

    protected void MapView()
    {
      nativeData = Win32.MapViewOfFile(fileMappingHandle, Win32.FileMapAccess.FileMapAllAccess, 0, 0, Marshal.SizeOf(typeof(MmioDataStructure)));
    }

    public EventWaitHandle EventHandle
    {
      get { return this.signal; }
    }

    /// <summary>
    /// Resets the shared data to a not-started state; E_PENDING in both results is what
    /// MmioChainer.Run treats as no result yet.
    /// </summary>
    public void Init(string eventName)
    {
      MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
      data.EventName = eventName;
      data.DownloadFinished = false;
      data.DownloadProgressSoFar = 0;
      data.ResultDownloadFinished = Win32.HRESULT.E_PENDING;
      data.DownloadAbort = false;
      data.InstallFinished = false;
      data.InstallProgressSoFar = 0;
      data.ResultInstallFinished = Win32.HRESULT.E_PENDING;
      data.InstallAbort = false;
      data.ResultInternalError = Win32.HRESULT.S_OK;
      Marshal.StructureToPtr(data, nativeData, false);
    }

    public virtual void Abort()
    {
      // we copy to MMIO only the "hot" fields - Download and Install Abort
      MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
      data.DownloadAbort = true;
      data.InstallAbort = true;
      Marshal.StructureToPtr(data, nativeData, false);
    }

    public bool Done
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        // Done needs both phases finished; if only InstallFinished is set, this stays false.
        return data.DownloadFinished && data.InstallFinished;
      }
    }

    public byte Progress
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        // Averages the two phases with integer division, so 255 for download and 100 for install
        // give 177. The sum is an int, so it cannot overflow a byte before the division.
        return (byte)((data.DownloadProgressSoFar + data.InstallProgressSoFar) / 2);
      }
    }

    public byte DownloadProgress
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        return data.DownloadProgressSoFar;
      }
    }

    public byte InstallProgress
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        return data.InstallProgressSoFar;
      }
    }

    public Win32.HRESULT Result
    {
      get 
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        // An install result other than S_OK takes precedence; otherwise the download result is
        // returned. So install S_OK with download E_FAIL yields E_FAIL, and both at E_PENDING
        // yield E_PENDING.
        if (data.ResultInstallFinished != Win32.HRESULT.S_OK)
          return data.ResultInstallFinished;
        else
          return data.ResultDownloadFinished;
      }
    }

    public Win32.HRESULT DownloadResult
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        return data.ResultDownloadFinished;
      }
    }

    public Win32.HRESULT InstallResult
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        return data.ResultInstallFinished;
      }
    }

    public Win32.HRESULT InternalResult
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        return data.ResultInternalError;
      }
    }

    public string CurrentItemStep
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        return data.CurrentItemStep;
      }
    }

    public bool Aborted
    {
      get
      {
        MmioDataStructure data = (MmioDataStructure)Marshal.PtrToStructure(nativeData, typeof(MmioDataStructure));
        // True when either abort flag is set, whether by Abort or by any other writer of the
        // section.
        return data.InstallAbort || data.DownloadAbort;
      }
    }
    
  }
}
