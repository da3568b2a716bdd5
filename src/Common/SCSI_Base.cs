/*
 * Builds SCSI pass-through requests and sends device I/O control calls through unmanaged memory.
 * Init_scsi_struct fills a SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER from a command block wrapper,
 * marshals it into a temporary native block, and copies those bytes into the caller's array.
 * Dev_io_ctl copies a managed input array into native memory, calls DeviceIoControl, and copies
 * the native output back into the managed output array. The two methods share no state. The IOCTL
 * codes are computed per instance when the object is created.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SDK;
using static Common.UsbMassStorageDevice;

namespace Common
{
    public class SCSI_Base
    {
        /// <summary>
        /// Every CTL_CODE call below passes this value as its first argument.
        /// </summary>
        public const uint IOCTL_SCSI_BASE = 0x00000004;
        public const uint FILE_DEVICE_SCSI = 0x0000001B;

        // Method 0 = METHOD_BUFFERED; Access 0 = FILE_ANY_ACCESS, 3 = FILE_READ_ACCESS | FILE_WRITE_ACCESS
        public readonly uint IOCTL_SCSI_PASS_THROUGH = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0401, 0, 3);
        public readonly uint IOCTL_SCSI_MINIPORT = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0402, 0, 3);
        public readonly uint IOCTL_SCSI_GET_INQUIRY_DATA = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0403, 0, 0);
        public readonly uint IOCTL_SCSI_GET_CAPABILITIES = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0404, 0, 0);
        public readonly uint IOCTL_SCSI_PASS_THROUGH_DIRECT = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0405, 0, 3);
        public readonly uint IOCTL_SCSI_GET_ADDRESS = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0406, 0, 0);
        public readonly uint IOCTL_SCSI_RESCAN_BUS = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0407, 0, 0);
        public readonly uint IOCTL_SCSI_GET_DUMP_POINTERS = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0408, 0, 0);
        public readonly uint IOCTL_SCSI_FREE_DUMP_POINTERS = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0409, 0, 0);
        public readonly uint IOCTL_IDE_PASS_THROUGH = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040A, 0, 3);
        public readonly uint IOCTL_ATA_PASS_THROUGH = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040B, 0, 3);
        public readonly uint IOCTL_ATA_PASS_THROUGH_DIRECT = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040C, 0, 3);
        public readonly uint IOCTL_ATA_MINIPORT = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040D, 0, 3);
        public readonly uint IOCTL_MINIPORT_PROCESS_SERVICE_IRP = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040E, 0, 3);
        public readonly uint IOCTL_MPIO_PASS_THROUGH_PATH = WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040F, 0, 3);

        //--------------------------------------------
        //<<summary>>To set parameter for struct of SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER,
        //             usualy use for USBACCESS MEDIA.
        public void Init_scsi_struct(CommandBlockWrapper CBW, IntPtr pDataBuff, UInt32 TimeOutSecond, ref byte[] StructurePtr)
        {
            // This one size sets both the native block and the count of bytes copied out, so
            // StructurePtr must hold at least this many bytes.
            int StructureSize = Marshal.SizeOf(typeof(SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER));
            IntPtr unmanagedBlock = Marshal.AllocHGlobal(StructureSize);

            SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER StructurePoint = new SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER();

            // The Cdb is fixed at 16 bytes. The later Array.Copy moves CommandBlockLength bytes
            // into it, so that length must not exceed 16.
            StructurePoint.sptd.Cdb = new byte[16];


            try
            {
                StructurePoint.sptd.Length = (ushort)Marshal.SizeOf(typeof(SCSI_PASS_THROUGH_DIRECT));          // structure 最多占16個bytes

                StructurePoint.sptd.PathId = 0;
                StructurePoint.sptd.TargetId = 1;
                StructurePoint.sptd.Lun = 0;
                StructurePoint.sptd.CdbLength = CBW.CommandBlockLength;
                StructurePoint.sptd.SenseInfoLength = 24;                       // 實際是使用14,// 固定使用0x18
                // Any nonzero Flags value sets DataIn to 1. Only zero sets it to 0.
                if (CBW.Flags != 0)
                {
                    StructurePoint.sptd.DataIn = 1;
                }
                else
                {
                    StructurePoint.sptd.DataIn = 0;
                }
                StructurePoint.sptd.DataTransferLength = CBW.DataTransferLength;

                // A timeout of zero is replaced by 10 seconds. For example, 0 becomes 10, while 30
                // stays 30.
                if (TimeOutSecond != 0)
                {
                    StructurePoint.sptd.TimeOutValue = TimeOutSecond;
                }
                else
                {
                    StructurePoint.sptd.TimeOutValue = 10;
                }
                StructurePoint.sptd.DataBuffer = pDataBuff;
                // The sense offset is the position of the ucSenseBuf field counted from the start
                // of the outer structure. SenseInfoLength tells how many bytes of it to use.
                StructurePoint.sptd.SenseInfoOffset = (uint)(int)Marshal.OffsetOf(typeof(SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER), "ucSenseBuf");
                Array.Copy(CBW.CommandBlock_16, StructurePoint.sptd.Cdb, CBW.CommandBlockLength);
                StructurePoint.sptd.ScsiStatus = 0xFF;
                // The block was just allocated, so there is no old content to release. That is why
                // the last argument is false.
                Marshal.StructureToPtr(StructurePoint, unmanagedBlock, false);
                Marshal.Copy(unmanagedBlock, StructurePtr, 0, StructureSize);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The native block is freed on every path. The caller keeps only the byte copy,
                // and DataBuffer still points at the caller's own memory.
                Marshal.FreeHGlobal(unmanagedBlock);
            }

            return;
        }

        public bool Dev_io_ctl(IntPtr Handle, UInt32 ControlCode, ref byte[] InBuffer, UInt32 InBufferSize, ref byte[] OutBuffer, UInt32 OutBufferSize, ref UInt32 BytesReturned, IntPtr lpOverlapped)
        {
            bool RetState;

            // Both native blocks are sized from the size arguments, not from the array lengths.
            // Each array must therefore be at least as long as its size argument.
            IntPtr InBufferPtr = Marshal.AllocHGlobal((int)InBufferSize);
            IntPtr OutBufferPtr = Marshal.AllocHGlobal((int)OutBufferSize);

            try
            {
                Marshal.Copy(InBuffer, 0, InBufferPtr, (int)InBufferSize);
                RetState = WindowsAPI.DeviceIoControl(Handle, ControlCode, InBufferPtr, InBufferSize,
                                                               OutBufferPtr, OutBufferSize, ref BytesReturned, lpOverlapped);

                // The output is copied back whether or not DeviceIoControl succeeded. The caller
                // must check the returned flag before trusting OutBuffer.
                Marshal.Copy(OutBufferPtr, OutBuffer, 0, (int)OutBufferSize);
            }
            catch (System.Exception)
            {
                // A copy that throws also returns false. From the caller's side this looks the
                // same as a failed device call.
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(InBufferPtr);
                Marshal.FreeHGlobal(OutBufferPtr);
            }


            return RetState;
        }




    }
}
