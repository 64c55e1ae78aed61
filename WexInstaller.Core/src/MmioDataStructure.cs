/*
 * Defines a byte-packed record of download and install flags, result codes, progress bytes and two
 * inline UTF-16 text buffers, so it can be marshaled to and from unmanaged memory as one fixed
 * block; changing any field's order or size changes that layout.
 */
namespace WexInstaller.Core
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
    internal struct MmioDataStructure
    {
        /// <summary>
        /// Each bool is marshaled as a 4-byte Win32 BOOL, not as one byte.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool DownloadFinished;
        [MarshalAs(UnmanagedType.Bool)]
        public bool InstallFinished;
        [MarshalAs(UnmanagedType.Bool)]
        public bool DownloadAbort;
        [MarshalAs(UnmanagedType.Bool)]
        public bool InstallAbort;
        public MySQL.Utilities.SysUtils.Win32.HRESULT ResultDownloadFinished;
        public MySQL.Utilities.SysUtils.Win32.HRESULT ResultInstallFinished;
        public MySQL.Utilities.SysUtils.Win32.HRESULT ResultInternalError;
        /// <summary>
        /// Inline buffer of 260 UTF-16 chars; marshaling keeps at most 259 characters plus a
        /// terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
        public string CurrentItemStep;
        /// <summary>
        /// Progress is held in single bytes, so it ranges from 0 to 255.
        /// </summary>
        public byte DownloadProgressSoFar;
        public byte InstallProgressSoFar;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=261)]
        public string EventName;
    }
}
