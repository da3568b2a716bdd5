namespace Common
{
    using System;
    using System.Runtime.InteropServices;

    public class SCSI_Base
    {
        public const uint IOCTL_SCSI_BASE = 0x00000004;
        public const uint FILE_DEVICE_SCSI = 0x0000001b;

        // Control Code of Scsi
        public readonly uint IOCTL_SCSI_PASS_THROUGH = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0401, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002     /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_SCSI_MINIPORT = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0402, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002     /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_SCSI_GET_INQUIRY_DATA = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0403, 0 /* METHOD_BUFFERED */, 0);
        public readonly uint IOCTL_SCSI_GET_CAPABILITIES = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0404, 0 /* METHOD_BUFFERED */, 0);
        public readonly uint IOCTL_SCSI_PASS_THROUGH_DIRECT = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0405, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002   /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_SCSI_GET_ADDRESS = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0406, 0 /* METHOD_BUFFERED */, 0);
        public readonly uint IOCTL_SCSI_RESCAN_BUS = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0407, 0 /* METHOD_BUFFERED */, 0);
        public readonly uint IOCTL_SCSI_GET_DUMP_POINTERS = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0408, 0 /* METHOD_BUFFERED */, 0);
        public readonly uint IOCTL_SCSI_FREE_DUMP_POINTERS = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x0409, 0 /* METHOD_BUFFERED */, 0);
        public readonly uint IOCTL_IDE_PASS_THROUGH = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040a, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002        /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_ATA_PASS_THROUGH = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040b, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002        /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_ATA_PASS_THROUGH_DIRECT = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040c, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002 /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_ATA_MINIPORT = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040d, 0 /* METHOD_BUFFERED */, 0x00000001 |0x00000002  /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_MINIPORT_PROCESS_SERVICE_IRP = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040E, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002 /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);
        public readonly uint IOCTL_MPIO_PASS_THROUGH_PATH = SDK.WindowsAPI.CTL_CODE(IOCTL_SCSI_BASE, 0x040F, 0 /* METHOD_BUFFERED */, 0x00000001 | 0x00000002 /* FILE_READ_ACCESS | FILE_WRITE_ACCESS */);


        /// <summary>
        /// Builds a SCSI_PASS_THROUGH_DIRECT request from a USB bulk-only command block and copies
        /// its bytes into StructurePtr, which must be at least the size of the struct.
        /// </summary>
        public void Init_scsi_struct(UsbMassStorageDevice.CommandBlockWrapper CBW, IntPtr pDataBuff, uint TimeOutSecond, ref byte[] StructurePtr)
        {
            int structure_size = Marshal.SizeOf(typeof (SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER));
            nint pStructurePtr = Marshal.AllocHGlobal(structure_size);
            SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER psptd;

            psptd = new SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER();
            psptd.sptd.Cdb = new byte[16];

            try
            {
                psptd.sptd.Length = (ushort)Marshal.SizeOf(typeof(SCSI_PASS_THROUGH_DIRECT));
                psptd.sptd.PathId = 0;
                psptd.sptd.TargetId = 1;
                psptd.sptd.Lun = 0;
                psptd.sptd.CdbLength = CBW.CommandBlockLength;
                psptd.sptd.SenseInfoLength = 24;
                // A nonzero CBW flags value is mapped to DATA_IN (device to host); any other value
                // becomes DATA_OUT.
                if(CBW.Flags != 0)
                    psptd.sptd.DataIn = (byte)SCSI_DATA_DIRECTION.SCSI_IOCTL_DATA_IN;
                else                                      
                    psptd.sptd.DataIn = (byte)SCSI_DATA_DIRECTION.SCSI_IOCTL_DATA_OUT;

                psptd.sptd.DataTransferLength = CBW.DataTransferLength;
                // A timeout of 0 falls back to 10 seconds.
                if(TimeOutSecond != 0)
                    psptd.sptd.TimeOutValue = TimeOutSecond;
                else
                    psptd.sptd.TimeOutValue = 10;
                // The pointer is cut to 32 bits, so the struct layout and this cast only fit a
                // 32-bit process.
                psptd.sptd.DataBuffer = (uint)(int)pDataBuff;
                // The sense data is returned inside this same structure, at the offset of
                // ucSenseBuf.
                psptd.sptd.SenseInfoOffset = (uint)(int)Marshal.OffsetOf(typeof(SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER), "ucSenseBuf");

                Array.Copy(CBW.CommandBlock_16, psptd.sptd.Cdb, CBW.CommandBlockLength);
                // 0xFF is set ahead of the call, so the status is known to have changed only if
                // the driver overwrites it.
                psptd.sptd.ScsiStatus = 0xff;
                Marshal.StructureToPtr(psptd, pStructurePtr, false);
                Marshal.Copy(pStructurePtr, StructurePtr, 0, structure_size);
            }
            catch(Exception)
            {
                throw;
            }
            finally
            {
                Marshal.FreeHGlobal(pStructurePtr);
            }

        }

        // 下記以外の IOCTL_SCSI_BASE と FileI/O のセットを使う場合に規定して利用可能。
        public bool Dev_io_ctl(nint Handle, uint ControlCode, ref byte[] InBuffer, uint InBufferSize, ref byte[] OutBuffer, uint OutBufferSize, ref uint BytesReturned, nint lpOverlapped)
        {
            bool b_success;
            // The managed buffers are copied to native memory so that the driver sees fixed
            // addresses. InBuffer and OutBuffer must be at least as large as the sizes given.
            IntPtr pInBuffer = Marshal.AllocHGlobal((int)InBufferSize);
            IntPtr pOutBuffer = Marshal.AllocHGlobal((int)OutBufferSize);

            try
            {
                Marshal.Copy(InBuffer, 0, pInBuffer, (int)InBufferSize);

                b_success = SDK.WindowsAPI.DeviceIoControl(Handle, ControlCode, pInBuffer, InBufferSize, pOutBuffer, OutBufferSize, ref BytesReturned, lpOverlapped);

                int ErrrorCode = Marshal.GetLastWin32Error();
                Marshal.Copy(pOutBuffer, OutBuffer, 0, (int)OutBufferSize);
            }
            catch(Exception)
            {
                // Any exception thrown while copying or calling is returned as false.
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(pInBuffer); // Note: Marshal.AllocHGlobal 's memory leak
                Marshal.FreeHGlobal(pOutBuffer);     // Note: Marshal.AllocHGlobal 's memory leak
            }
            return b_success;
        }
    }
}
