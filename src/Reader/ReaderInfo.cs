/*
 * Describes one card reader: its bus power level, drive type, device name, device serial string
 * and vendor command type. It also defines named constants for power levels, driver kinds and
 * reader types.
 */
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

        public Byte BusPower { get; set; }    //1.8VorPower3_3V
        public UInt32 DriveType { get; set; }    //1:removable,3:fix
        public string DeviceName{ get; set; }    //ex:\Device\Scsi\...
        public string SerialNum { get; set; }  //ex:\?\USB#VID_0930&PID_6546#0000B55555DD&0#{53f56307-...
        public Byte VendorCmdType { get; set; }

        /// <summary>
        /// Only BusPower gets a starting value, PWR3_3V.
        /// </summary>
        public ReaderInfo()
        {
            //Default set
            BusPower = PWR3_3V;

        }
    }


}
