/*
 * Holds constants and packed layouts for sending a USB mass-storage command block through a bulk
 * IOCTL. CTL_CODE builds the control code, and MassBulkControl places a CommandBlockWrapper
 * followed by three timing values in one 55-byte block.
 */
using System;
using System.Runtime.InteropServices;

namespace Common
{
    public class UsbMassStorageDevice
    {
        public const byte BULK_IN = 0x80;
	    public const byte BULK_OUT = 0x00;

        /* IOCTL_USB_MASS_BULK */
        public const uint FILE_DEVICE_USB = 0x00000022;
        public const uint FILE_DEVICE_UNKNOWN = 0x00000022;
        public const uint IOCTL_BASE_INDEX = 0x00000800;
        public const uint METHOD_BUFFERED = 0x00000000;
        public const uint METHOD_IN_DIRECT = 0x00000001;
        public const uint FILE_ANY_ACCESS = 0x00000000;

        /// <summary>
        /// With device type 0x22, function 0x80D, METHOD_IN_DIRECT and any access, this computes
        /// 0x220000 | 0x2034 | 1 = 0x222035.
        /// </summary>
        public readonly uint IOCTL_USB_MASS_BULK = CTL_CODE(FILE_DEVICE_USB, (IOCTL_BASE_INDEX + 13),
                                            METHOD_IN_DIRECT, FILE_ANY_ACCESS);
        private static uint CTL_CODE(uint DeviceType, uint Function, uint Method, uint Access)
        {
            return (((DeviceType) << 16) | ((Access) << 14) | ((Function) << 2) | (Method));
        }

        /// <summary>
        /// Pack = 1 keeps this at 4+4+4+1+1+1+16 = 31 bytes, with no padding before or after the
        /// byte fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommandBlockWrapper
        {
            public UInt32 Signature;
            public UInt32 Tag;
            public UInt32 DataTransferLength;
            public Byte Flags;
            public Byte LUN;
            public Byte CommandBlockLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public Byte[] CommandBlock_16;
        }

        /// <summary>
        /// LowPart, HighPart, _u and QuadPart all overlay the same 8 bytes, so writing QuadPart
        /// sets both halves.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        public struct LARGE_INTEGER
        {
            [FieldOffset(0)] public UInt32 LowPart;
            [FieldOffset(4)] public Int32 HighPart;
            [FieldOffset(0)] public u _u;
            [FieldOffset(0)] public Int64 QuadPart;
        }
        public struct u
        {
            public UInt32 LowPart;
            public Int32 HighPart;
        }
        /// <summary>
        /// The offsets follow the 31-byte wrapper, and each 8-byte time starts where the previous
        /// one ends: 31, 39 and 47, reaching 55.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack=1, Size=55)]
        public struct MassBulkControl
        {
            [FieldOffset(0)] public CommandBlockWrapper CBW;
            [FieldOffset(31)] public LARGE_INTEGER WaitTime;
            [FieldOffset(39)] public LARGE_INTEGER ReadDelayTime;
            [FieldOffset(47)] public LARGE_INTEGER StatusDelayTime;
        }
    }
}
