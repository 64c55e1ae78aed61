using System;
using System.Runtime.InteropServices;

namespace MySQL.Utilities.SysUtils
{
  /// <summary>
  /// Windows API declarations and constants used by the installer.
  /// </summary>
  public static class Win32
  {
    /// <summary>
    /// Passed as hFile to CreateFileMapping, this backs the mapping with the paging file instead of
    /// a disk file.
    /// </summary>
    public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

    /// <summary>
    /// Members are the unsigned bit patterns of the Windows codes, so a boxed uint result can be
    /// unboxed to this enum.
    /// </summary>
    public enum HRESULT : uint
    {
      S_OK = 0,
      E_PENDING = 0x8000000A,
      E_FAIL = 0x80004005
    }

    [Flags]
    public enum FileMapProtection : uint
    {
      PageReadWrite = 0x04
    }

    [Flags]
    public enum FileMapAccess : uint
    {
      FileMapAllAccess = 0x001F
    }

    public static bool Is64BitOS()
    {
      return Environment.Is64BitOperatingSystem;
    }

    [DllImport("user32.dll", EntryPoint = "SendMessageW")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, uint lParam);

    /// <summary>
    /// Returns zero, not INVALID_HANDLE_VALUE, on failure; SetLastError lets
    /// Marshal.GetLastWin32Error read the cause.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "CreateFileMappingW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, FileMapProtection flProtect, int dwMaximumSizeHigh, int dwMaximumSizeLow, string lpName);

    /// <summary>
    /// Passing 0 as dwNumberOfBytesToMap maps the whole mapping object.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, FileMapAccess dwDesiredAccess, int dwFileOffsetHigh, int dwFileOffsetLow, int dwNumberOfBytesToMap);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool CloseHandle(IntPtr hObject);

    [DllImport("kernel32.dll", EntryPoint = "CreateEventW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
  }
}
