using System;

namespace Reader
{
    public class ReaderInfo
    {
        public const int PWR1_8V = 0;
        public const int PWR3_3V = 1;

        public const int UT33X_VENDOR_DRIVER = 1;
        public const int UT33X_NATIVE_DRIVER = 0;

        public const int RT_USB2SD_READER = 0;
        public const int RT_UT33X_READER = 1;
        public const int RT_NORMAL_READER = 2;

        public byte BusPower{ get; set; }
        public UInt32 DriveType { get; set; }
        public string DeviceName { get; set; }
        public string SerialNum { get; set; }
        public byte VendorCmdType { get; set; }

        public ReaderInfo()
        {
            // Bus power starts at PWR3_3V. Left at zero, it would mean PWR1_8V.
            this.BusPower = PWR3_3V;
        }
    }
}
