/*
 * Declares kernel32 entry points for raw handle I/O, INI profile files and drive and volume
 * queries, plus the CTL_CODE arithmetic that builds control codes for DeviceIoControl. The handle
 * that CreateFile returns links the handle functions: ReadFile, WriteFile, SetFilePointerEx,
 * GetFileSizeEx and DeviceIoControl all take it, and it must end in CloseHandle because an IntPtr
 * is never released on its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SDK
{
    /// <summary>
    /// kernel32 declarations used by the Common and Reader code, with the signatures their callers
    /// use. Functions whose callers read Marshal.GetLastWin32Error set the last error.
    /// </summary>
    public class WindowsAPI
    {
        #region Control codes
        /// <summary>
        /// These are the three inputs to CTL_CODE for the control code below; METHOD_BUFFERED and
        /// FILE_ANY_ACCESS add no bits.
        /// </summary>
        public const uint FILE_DEVICE_FILE_SYSTEM = 0x00000009;
        public const uint METHOD_BUFFERED = 0;
        public const uint FILE_ANY_ACCESS = 0;

        /// <summary>
        /// This is an instance field, not a const, so it is read through a WindowsAPI object.
        /// Tracing CTL_CODE(9, 10, 0, 0): 9 &lt;&lt; 16 is 0x90000 and 10 &lt;&lt; 2 is 0x28, which
        /// gives 0x00090028.
        /// </summary>
        public readonly uint FSCTL_IS_VOLUME_MOUNTED = CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 10, METHOD_BUFFERED, FILE_ANY_ACCESS);

        /// <summary>
        /// The CTL_CODE macro of winioctl.h.
        /// </summary>
        public static uint CTL_CODE(uint DeviceType, uint Function, uint Method, uint Access)
        {
            // Bits 16 and up hold the device type, bits 14 and 15 the access, bits 2 to 13 the
            // function and bits 0 and 1 the method. No term is masked, so an input wider than its
            // field spills into the next one.
            return ((DeviceType) << 16) | ((Access) << 14) | ((Function) << 2) | (Method);
        }
        #endregion

        #region Files and devices
        /// <summary>
        /// On failure the returned handle is INVALID_HANDLE_VALUE (-1), not IntPtr.Zero.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
                                               uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// [Out] copies the filled bytes back into lpBuffer. lpNumberOfBytesRead is ref, so the
        /// caller must initialise it, and a successful call can report fewer bytes than were asked
        /// for.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool ReadFile(IntPtr hFile, [Out] byte[] lpBuffer, uint nNumberOfBytesToRead, ref uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll")]
        public static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        /// <summary>
        /// Passing IntPtr.Zero as lpNewFilePointer skips reporting the new position. dwMoveMethod
        /// 0, 1 and 2 measure from the start, the current position and the end.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool SetFilePointerEx(IntPtr hFile, long liDistanceToMove, IntPtr lpNewFilePointer, uint dwMoveMethod);

        [DllImport("kernel32.dll")]
        public static extern bool GetFileSizeEx(IntPtr hFile, out long lpFileSize);

        /// <summary>
        /// lpBytesReturned is ref and must be initialised before the call. A false return gives its
        /// reason through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
                                                  IntPtr lpOutBuffer, uint nOutBufferSize, ref uint lpBytesReturned, IntPtr lpOverlapped);
        #endregion

        #region Profile (INI) files
        /// <summary>
        /// nSize is the capacity of lpReturnedString in characters, so the StringBuilder must hold
        /// at least that many. The return counts the characters copied, without the terminating
        /// null.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
                                                          StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
        #endregion

        #region Drives and volumes
        /// <summary>
        /// In the returned mask, bit 0 is drive A:, bit 1 is B:, and so on. A zero return means
        /// failure.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint GetLogicalDrives();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern uint GetDriveType(string lpRootPathName);

        /// <summary>
        /// Each size argument is its StringBuilder's capacity in characters. After a false return
        /// the out values carry no result.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetVolumeInformation(string lpRootPathName, StringBuilder lpVolumeNameBuffer, int nVolumeNameSize,
                                                       out uint lpVolumeSerialNumber, out uint lpMaximumComponentLength,
                                                       out uint lpFileSystemFlags, StringBuilder lpFileSystemNameBuffer, int nFileSystemNameSize);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
                                                     out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);
        #endregion
    }
}
