using System;
using System.Runtime.InteropServices;
using System.Text;
using SDK;

namespace Reader
{
    /// <summary>
    /// Snapshot of one drive's volume data. Values are only filled by Get(); until then sizes are
    /// zero and the flags false.
    /// </summary>
    public class DiskInfo
    {
        private bool _SpaceResult;
        private bool _VolumnResult;
        private bool _Available;
        private bool _IsNTFS;
        private bool _WriteProtected;

        public string DriveName { get; set; }      // 磁碟機代號
        public string VolumnName { get; private set; }      // 磁碟機卷標名
        public string FileSysName { get; private set; }     // 檔案系統名稱

        public ulong SerialNumber { get; private set; }         // 序號
        public ulong MaxComponentLen { get; private set; }        // 檔名每段最大長度
        public ulong FileSysFlags { get; private set; }           // Flags for file system on drive

        public ulong FreeBytesAvailable { get; private set; }     // 能提供給呼叫者作為可用空間的bytes數
        public ulong TotalBytes { get; private set; }             // 總位元組數
        public ulong TotalFreeBytes { get; private set; }         // 總空閒位元組數


        public DiskInfo()
        {
            _SpaceResult = false;
            _VolumnResult = false;
            _Available = false;
            DriveName = "";
        }

        public DiskInfo(string sDriveName)
        {
            _SpaceResult = false;
            _VolumnResult = false;
            _Available = false;
            DriveName = sDriveName;
        }

        public void Get()
        {
            _SpaceResult = false;
            _VolumnResult = false;
            _Available = false;

            FreeBytesAvailable = 0x00;
            TotalBytes = 0x00;
            TotalFreeBytes = 0x00;

            // With no drive name, Get returns with sizes zero and both results false, and
            // VolumnName and FileSysName keep their previous values.
            if (DriveName == "") return;

            string strDrive;
            strDrive = DriveName + "\\";

            StringBuilder VoluemName = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);

            uint MCLength, VSerialNum, FileSysFlags;

            int WoErr;

            // 取得磁碟基本資訊(包含卷標名稱)
            _VolumnResult = WindowsAPI.GetVolumeInformation(strDrive, VoluemName, 256, out VSerialNum, out MCLength, out FileSysFlags, FileSystemName, 256);
            // Read right after the call, before another call can replace the last error.
            WoErr = Marshal.GetLastWin32Error();

            MaxComponentLen = MCLength;
            SerialNumber = VSerialNum;
            

             
            
            this.FileSysFlags = FileSysFlags;
            // 0x00080000 is FILE_READ_ONLY_VOLUME, meaning the volume is read-only.
            if ((FileSysFlags & 0x00080000) != 0)
            {
                _WriteProtected = true;
            }

            string FileSysName = FileSystemName.ToString();
            bool IsNTFS = false;
            // Exact, case-sensitive match; any other name counts as not NTFS.
            if (FileSysName == "NTFS")
            {
                IsNTFS = true;
            }

            // The \\.\E: form opens the volume device itself rather than a directory on it.
            Common.UsbDrive UsbDrive = new Common.UsbDrive(@"\\.\" + DriveName, IsNTFS);


            // The drive counts as present unless the volume query failed with not-ready; the
            // free-space step below can only turn this on.
            if (WoErr != 21) // ERROR_NOT_READY
            {
                _Available = true;
            }

            // Get Drive Lock Status
            bool IsLocked = UsbDrive.GetLockStatus();

            if (UsbDrive.IsOpen())
            {
                // NTFS volumes skip the mount check; others must report mounted before their space
                // is read.
                if (IsNTFS || GetVolumnMounted(UsbDrive))
                {
                    // A locked drive is unlocked just for the free-space query and locked again
                    // right after.
                    if(IsLocked) UsbDrive.ForceLockControl(false);  // Unlock Drive

                    ulong ulFBA, ulBytes, ulTFB;                    // Get DiskFreeSpace

                    _SpaceResult = WindowsAPI.GetDiskFreeSpaceEx(DriveName, out ulFBA, out ulBytes, out ulTFB);
                    WoErr = Marshal.GetLastWin32Error();

                    FreeBytesAvailable = ulFBA;
                    TotalBytes = ulBytes;
                    TotalFreeBytes = ulTFB;

                    if (IsLocked) UsbDrive.ForceLockControl(true);  // Lock Drive
                    switch (_SpaceResult)
                    {
                        case true:
                            _Available = true;
                            break;

                        case false:
                            if (WoErr != 21) // ERROR_NOT_READY
                            {
                                // Fallback when the free-space call failed: capacity counts
                                // 512-byte units, so 15,523,840 units give 7,948,206,080 bytes.
                                // Free space stays zero.
                                TotalBytes = UsbDrive.ReadCapacity() * 512u;
                                _Available = true;
                            }
                            break;
                    }
                }
                    
            }

            // A drive found locked is unlocked here, whether or not the block above ran.
            if (IsLocked) UsbDrive.ForceLockControl(false);  // Unlock Drive

            if (_VolumnResult)
            {
                this.VolumnName = VoluemName.ToString();
                this.FileSysName = FileSystemName.ToString();
            }
            else
            {
                this.VolumnName = "";
                this.FileSysName = "No FS";
            }

            UsbDrive.Dispose();
        }




        /// <summary>
        /// 取得硬碟空間字串
        /// </summary>
        /// <param name="Capacity"></param>
        /// <returns></returns>
        public string GetDriveSpaceString(ulong Capacity)
        {
            String strSpace;
            double dblGBSpace = Capacity / 1024.0 / 1024.0 / 1024.00;
            double dblMBSpace = Capacity / 1024.0 / 1024.0;
            double dblKBSpace = Capacity / 1024.0;

            // Values are cut, not rounded: 1,073,741,823 bytes shows "1023 MB" and 1.999 GB shows
            // "1.99 GB". From 10 KB to under 10 MB, KB are used, so 5 MB gives "5120.00 KB". Under
            // 10 KB, raw bytes are shown.
            if (dblGBSpace >= 1)
            {
                int dblSpaceG2 = (int)(dblGBSpace * 100);
                strSpace = string.Format("{0:0.00}", (dblSpaceG2 / 100.0f)) + " GB";
            }
            else if (dblMBSpace >= 10)
            {
                strSpace = ((int)dblMBSpace).ToString() + " MB";
            }
            else if (dblKBSpace >= 10)
            {
                int dblSpaceK2 = (int)(dblKBSpace * 100);
                strSpace = string.Format("{0:0.00}", (dblSpaceK2 / 100.0f)) + " KB";
            }
            else
            {
                strSpace = Capacity.ToString() + " Bytes";
            }

            return strSpace;
        }

        /// <summary>
        /// 取得 DiskInfo 標題字串
        /// </summary>
        /// <returns></returns>
        public string ToDriveCaption()
        {
            uint Capacity = 0;
            // Whole megabytes, truncated: 7,948,206,080 bytes gives 7580 MB.
            Capacity = (uint)(this.TotalBytes / 1024 / 1024);
            // The branches differ only in spacing before the bracket: one space when both queries
            // succeeded, two otherwise.
            if (_SpaceResult && _VolumnResult)
                return (this.DriveName + "  " + Capacity.ToString() + " MB" + " [" + this.FileSysName + "] ");
            else
                return (this.DriveName + "  " + Capacity.ToString() + " MB" + "  [" + this.FileSysName + "] ");
        }

        /// <summary>
        /// 是否已格式化
        /// </summary>
        /// <returns></returns>
        public bool IsFormatted()
        {
            return _VolumnResult && _SpaceResult;
        }

        /// <summary>
        /// 磁碟是否已在裝置上(如讀卡機有插入卡片)
        /// </summary>
        /// <returns></returns>
        public bool IsAvailable()
        {
            return _Available;
        }

        /// <summary>
        /// 磁碟是否為 NTFS 格式
        /// </summary>
        /// <returns></returns>
        public bool IsNTFS()
        {
            if (this.FileSysName == "NTFS")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 磁碟是否已寫入保護
        /// </summary>
        /// <returns></returns>
        public bool IsWriteProtected()
        {
            return _WriteProtected;
        }

        /// <summary>
        /// 確認磁碟是否已掛載
        /// </summary>
        /// <returns></returns>
        private bool GetVolumnMounted(Common.UsbDrive UsbDrive)
        {
            if (!UsbDrive.IsOpen())
            {
                return false;
            }
            else
            {
                IntPtr handle = UsbDrive.GetHandle();

                uint bytes = 0;
                int WoErr = 0;

                bool result = true;

                // FSCTL_IS_VOLUME_MOUNTED takes no buffers; the call succeeds only when the volume
                // is mounted.
                result = WindowsAPI.DeviceIoControl(handle, new WindowsAPI().FSCTL_IS_VOLUME_MOUNTED, IntPtr.Zero, 0, IntPtr.Zero, 0, ref bytes, IntPtr.Zero);
                WoErr = Marshal.GetLastWin32Error();
                if (result == true) return true;
            }
            return false;
        }
    }
}
