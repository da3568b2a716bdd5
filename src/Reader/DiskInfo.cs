/*
 * Queries one drive through Win32 volume and free-space calls plus a Common.UsbDrive handle, then
 * exposes the results as properties and caption strings. Get is the only method that fills this
 * state. Callers set DriveName, or pass it to the constructor, then call Get, then read the
 * results. IsFormatted, IsAvailable, IsNTFS, IsWriteProtected and ToDriveCaption reflect only the
 * most recent Get. GetDriveSpaceString stands apart and formats any byte count.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Reader
{
    public class DiskInfo
    {
        // Drive name, ex: e:  or E:
        public string DriveName { get; set; }

        /// <summary>
        /// These two flags record whether GetDiskFreeSpaceEx and GetVolumeInformation succeeded in
        /// the last Get. IsFormatted needs both to be true.
        /// </summary>
        private bool _SpaceResult;
        private bool _VolumnResult;
        private bool _Available;
        private bool _IsNTFS;
        private bool _WriteProtected;

        // Volumn name
        public string VolumnName { get; private set; }

        // File system name
        public string FileSysName { get; private set; }

        // Volume serial number is valid only if the unit has a file system.
        public UInt64 SerialNumber { get; private set; }

        public UInt64 MaxComponentLen { get; private set; }

        public UInt64 FileSysFlags { get; private set; }

        public UInt64 FreeBytesAvailable { get; private set; }

        public UInt64 TotalBytes { get; private set; }

        public UInt64 TotalFreeBytes { get; private set; }

        // Default constructor
        public DiskInfo()
        {
            _SpaceResult = false;
            _VolumnResult = false;
            _Available = false;
            DriveName = "";

        }

        // Constructor with drive name
        public DiskInfo(string sDriveName)
        {
            _SpaceResult = false;
            _VolumnResult = false;
            _Available = false;
            DriveName = sDriveName;
        }

        //calling GetDiskFreeSpaceEx,GetVolumeInformation to get disk information.
        public void Get()
        {
            // Every result is reset first, so a failed query or an empty DriveName never keeps
            // values from an earlier Get.
            _SpaceResult = false;
            _VolumnResult = false;
            _Available = false;
            _WriteProtected = false;
            FreeBytesAvailable = 0;
            TotalBytes = 0;
            TotalFreeBytes = 0;
            if (DriveName == "")
                return;
            // GetVolumeInformation takes a root path, so a name like E: becomes E:\ here.
            string sHead = DriveName + @"\";
            StringBuilder bufVolumnName = new StringBuilder(256);
            StringBuilder bufFileSysName = new StringBuilder(256);
            uint MaxComponent;
            uint SerialNum;
            uint FileSysFlag;
            _VolumnResult = SDK.WindowsAPI.GetVolumeInformation(sHead, bufVolumnName, 256,
                out SerialNum, out MaxComponent, out FileSysFlag, bufFileSysName, 256);
            // The error code is read right after the call, before another P/Invoke can replace it.
            // It decides availability below.
            int LastError = Marshal.GetLastWin32Error(); 
            MaxComponentLen = MaxComponent;
            SerialNumber = SerialNum;
            FileSysFlags = FileSysFlag;

            if ((FileSysFlags & ConstDefine.FILE_READ_ONLY_VOLUME) != 0)
                _WriteProtected = true;

            string FSName = bufFileSysName.ToString();

            bool IsNTFS = false;
            if (FSName == "NTFS")
                IsNTFS = true;
            Common.UsbDrive MyDrive = new Common.UsbDrive(@"\\.\" + DriveName, IsNTFS);
            if (LastError != ConstDefine.ERROR_NOT_READY)
                _Available = true;

            // Space is queried only on an opened device that is NTFS or answers
            // FSCTL_IS_VOLUME_MOUNTED. A locked volume is unlocked around the query and locked
            // again afterwards.
            bool VolumeLocked = MyDrive.GetLockStatus();
            if (MyDrive.IsOpen())
            {
                if ((IsNTFS) || (GetVolumnMounted(MyDrive) == true))
                {
                    if (VolumeLocked)
                        MyDrive.ForceLockControl(false);

                    ulong FreeBytesToCaller, TotalBytesToCaller, FreeBytesToDisk;
                    _SpaceResult = SDK.WindowsAPI.GetDiskFreeSpaceEx(DriveName, 
                        out FreeBytesToCaller, out TotalBytesToCaller, out FreeBytesToDisk);
                    LastError = Marshal.GetLastWin32Error();

                    FreeBytesAvailable = FreeBytesToCaller;
                    TotalBytes = TotalBytesToCaller;
                    TotalFreeBytes = FreeBytesToDisk;

                    if (VolumeLocked)
                        MyDrive.ForceLockControl(true);

                    if (_SpaceResult == true)
                    {
                        _Available = true;
                    }
                    else
                    {
                        // If the space query fails for any reason other than not-ready, TotalBytes
                        // falls back to ReadCapacity scaled by 512. For example, a result of 1000
                        // gives 512000.
                        if (LastError != ConstDefine.ERROR_NOT_READY)
                        {
                            TotalBytes = (UInt64)MyDrive.ReadCapacity() * 512;
                            _Available = true;
                        }
                    }
                }
            }

            if (VolumeLocked)
                MyDrive.ForceLockControl(false);

            // Names are copied only when the volume query succeeded. Otherwise FileSysName becomes
            // No FS, which ToDriveCaption shows in brackets.
            if (_VolumnResult == true)
            {
                VolumnName = bufVolumnName.ToString();
                FileSysName = bufFileSysName.ToString();
            }
            else
            {
                VolumnName = "";
                FileSysName = "No FS";
            }
            MyDrive.Dispose();
        }

        /// <summary>
        /// Picks GB, MB, KB or bytes and truncates instead of rounding. For example, 1610612736
        /// bytes prints 1.50 GB. 5000000 bytes is under 10 MB, so it prints 4882.81 KB. Anything
        /// under 10 KB prints as raw bytes.
        /// </summary>
        public string GetDriveSpaceString(UInt64 Capacity)
        {
            string DriveSpace;
            double G_Cap;
            double M_Cap;
            double K_Cap;
            int RoundCap;

            G_Cap = Capacity / 1024.0 / 1024.0 / 1024.0;
            M_Cap = Capacity / 1024.0 / 1024.0;
            K_Cap = Capacity / 1024.0;
            if (G_Cap >= 1)
            {
                RoundCap = (int)(G_Cap * 100);
                DriveSpace = string.Format("{0:0.00}", RoundCap / (float)100) + " GB";
            }
            else if (M_Cap >= 10)
            {
                DriveSpace = ((int)M_Cap).ToString() + " MB";
            }
            else if (K_Cap >= 10)
            {
                RoundCap = (int)(K_Cap * 100);
                DriveSpace = string.Format("{0:0.00}", RoundCap / (float)100) + " KB";
            }
            else
            {
                DriveSpace = Capacity.ToString() + " Bytes";
            }
            return DriveSpace;
        }

        public string ToDriveCaption()
        {
            string sCapacity;
            uint IntCap;
            // Uses integer division down to whole megabytes, so 16000000000 bytes shows as 15258
            // MB.
            IntCap = (uint)(TotalBytes / 1024 / 1024);

            sCapacity = IntCap.ToString() + " MB";

            // The two captions differ only in spacing: a failed space or volume query puts two
            // spaces before the bracket.
            if ((!_SpaceResult) || (!_VolumnResult))
                return (DriveName + "  " + sCapacity + "  [" + FileSysName + "] ");
            else
                return (DriveName + "  " + sCapacity + " [" + FileSysName + "] ");
        }

        public bool IsFormatted()
        {
            if (_VolumnResult == false)
                return false;
            if (_SpaceResult == false)
                return false;
            return true;
        }

        public bool IsAvailable()
        {
            return _Available;
        }

        /// <summary>
        /// Reads FileSysName from the last Get. Before any Get it is null, so this returns false.
        /// </summary>
        public bool IsNTFS()
        {
            if (FileSysName == "NTFS")
                return true;
            else
                return false;
        }

        public bool IsWriteProtected()
        {
            return _WriteProtected;
        }

        /// <summary>
        /// Sends FSCTL_IS_VOLUME_MOUNTED with no buffers. The call's success alone is the answer,
        /// and an unopened drive counts as not mounted.
        /// </summary>
        private bool GetVolumnMounted(Common.UsbDrive UsbDrive)
        {
            if (UsbDrive.IsOpen() == false)
                return false;

            IntPtr IntPtrHandle = UsbDrive.GetHandle();
            UInt32 Dummy = 0;
            bool Result = SDK.WindowsAPI.DeviceIoControl(IntPtrHandle, (new SDK.WindowsAPI()).FSCTL_IS_VOLUME_MOUNTED,
                                                            IntPtr.Zero, 0, IntPtr.Zero, 0, ref Dummy, IntPtr.Zero);
            if (Result)
                return true;
            else
                return false;
        }


    }
}
