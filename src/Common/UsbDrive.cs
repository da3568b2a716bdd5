using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Common
{
	/// <summary>
	/// Opens a raw drive handle and, unless created lock-free, holds a volume lock while the handle
	/// is open.
	/// </summary>
	public class UsbDrive : IDisposable
	{
		/// <summary>
		/// The attribute flags passed to CreateFile.
		/// </summary>
		private const uint FILE_ATTRIBUTE_NORMAL = 128;

		public const byte SCSI_IOCTL_DATA_IN = 1;
		public const byte SCSI_IOCTL_DATA_OUT = 0;

		public const byte CDB6GENERIC_LENGTH = 6;
		public const byte CDB10GENERIC_LENGTH = 10;

		public const byte SCSIOP_TEST_UNIT_READY = 0X00;
		public const byte SCSIOP_READ_CAPACITY = 0x25;
		public const byte SCSIOP_READ = 0x28;
		public const byte SCSIOP_WRITE = 0x2A;
		/// <summary>
		/// Vendor command carrying the SD lock/unlock data block: data out sets or clears the
		/// password, data in returns one byte, nonzero when the card holds a password.
		/// </summary>
		public const byte SCSIOP_VENDOR_SD_LOCK_UNLOCK = 0xD4;

		public const byte SD_SET_PWD = 0x01;
		public const byte SD_CLR_PWD = 0x02;

		private bool _Disposed;

		private IntPtr _DiskHandle;   // Handle to Drive
		private bool _LockFree;
		private string _LastDiskName;
		private VolumeLock _Locker;

		public UsbDrive(string DiskName, bool LockFree = false)
		{
			// Initialize private members variable
			_DiskHandle = new IntPtr(-1);
			_LockFree = LockFree;
			_LastDiskName = "";

			// Open disk handle
			Open(DiskName);
		}

		public void Open(string DiskName)
		{
			// Close handle and prepare new handle
			CloseDisk();

			// Keep last disk
			_LastDiskName = DiskName;

			// Open handle to USB disk
			_DiskHandle = SDK.WindowsAPI.CreateFile(DiskName, 0xC0000000/*GENERIC_READ | GENERIC_WRITE*/, 0x00000003/*FILE_SHARE_READ | FILE_SHARE_WRITE*/, IntPtr.Zero, 0x00000003/*OPEN_EXISTING*/, FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);
			// -1 is INVALID_HANDLE_VALUE; every open/closed check in this class compares against
			// it.
			if (_DiskHandle == new IntPtr(-1))
			{
				throw new Exception("Drive not found, please detect again! " + DiskName);
			}

			// Lock handle on windows 7 if volume is enabled
			if (_LockFree == false)
			{
				// Clear old locker if any and start a new locker
				if (_Locker != null) _Locker.Dispose();
				// VolumeLock locks in its constructor; before Windows 7 no lock is taken and
				// GetLockStatus stays false.
				_Locker = new VolumeLock(_DiskHandle);
			}
		}

		public void CloseDisk()
		{
			// Resetting the handle to -1 below makes repeated calls no-ops, so Open, Dispose and
			// CloseDisk can all call this.
			if (_DiskHandle != new IntPtr(-1))
			{
				// Unlock handle if need
				if (_LockFree == false && _Locker != null)
				{
					_Locker.Dispose();
					_Locker = null;
				}

				// Close old hanlde if any
				SDK.WindowsAPI.CloseHandle(_DiskHandle);
				_DiskHandle = new IntPtr(-1);
			}
		}

		public bool IsOpen()
		{
			return _DiskHandle != new IntPtr(-1);
		}

		public void ReOpen()
		{
			// Reopen USB disk handle
			Open(_LastDiskName);
		}

		//-----------------------------------------------------------------------------
		// ReadCapacity()  Read the capacity of mass storage device.
		//-----------------------------------------------------------------------------
		public uint ReadCapacity()
		{
			UInt32 uDataSize = 0;
			UInt32 CapacitySize = 0;
			UInt32 length = (UInt32)Marshal.SizeOf(default(SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER));

			// Read limit capacity SCSI_OP_READ_CAPACITY 
			uint ioctlCode = new SCSI_Base().IOCTL_SCSI_PASS_THROUGH_DIRECT;
			UsbMassStorageDevice.CommandBlockWrapper cbw = new UsbMassStorageDevice.CommandBlockWrapper();
			cbw.CommandBlock_16 = new Byte[16];
			// READ CAPACITY(10) returns 8 bytes: the last block address, then the block length.
			cbw.DataTransferLength = 8;
			cbw.Flags = SCSI_IOCTL_DATA_IN;
			cbw.LUN = 0;
			cbw.CommandBlockLength = CDB10GENERIC_LENGTH;
			cbw.CommandBlock_16[0] = SCSIOP_READ_CAPACITY;
			cbw.CommandBlock_16[1] = 0;
			Byte[] data = new Byte[512];
			Byte[] buffer = new Byte[512];
			// Unmanaged buffer that receives the returned data; freed in finally on every path.
			IntPtr pDataBuff = Marshal.AllocHGlobal(buffer.Length);
			SCSI_Base mySCSI = new SCSI_Base();

			try
			{
				// Fill data
				mySCSI.Init_scsi_struct(cbw, pDataBuff, 2, ref data);

				//Execute read capacity command
				if (!mySCSI.Dev_io_ctl(_DiskHandle, ioctlCode, ref data, length, ref data, length, ref uDataSize, IntPtr.Zero))
				{
					throw new Exception("[Error] : Cannot read USB disk size.");
				}

				// Get data
				Marshal.Copy(pDataBuff, buffer, 0, (int)length);

				// Covert Read capacity return to achorStorage size data
				UInt32 LastBlockAddress = GeneralFunc.ReverseValue<UInt32, UInt32>(BitConverter.ToUInt32(buffer, 0));
				// The first four bytes hold the big-endian last block address, so the block count
				// is one more, e.g. 0x003FFFFF gives 4194304 blocks; zero is kept as zero.
				if (LastBlockAddress != 0)
				{
					CapacitySize = LastBlockAddress + 1;
				}
				else
				{
					CapacitySize = 0;
				}

				return CapacitySize;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				// Free memory
				Marshal.FreeHGlobal(pDataBuff);
			}
		}

		//-----------------------------------------------------------------------------
		// SetPassword()  Set the password of the SD card (ASCII, sent with its length).
		//-----------------------------------------------------------------------------
		public void SetPassword(string Password)
		{
			byte[] Pwd = System.Text.Encoding.ASCII.GetBytes(Password);
			byte[] Block = new byte[2 + Pwd.Length];
			Block[0] = SD_SET_PWD;
			Block[1] = (byte)Pwd.Length;
			Array.Copy(Pwd, 0, Block, 2, Pwd.Length);
			SdLockUnlock(SCSI_IOCTL_DATA_OUT, Block);
		}

		//-----------------------------------------------------------------------------
		// ClearPassword()  Clear the password of the SD card.
		//-----------------------------------------------------------------------------
		public void ClearPassword()
		{
			SdLockUnlock(SCSI_IOCTL_DATA_OUT, new Byte[] { SD_CLR_PWD, 0 });
		}

		//-----------------------------------------------------------------------------
		// HasPassword()  Ask the SD card whether it holds a password.
		//-----------------------------------------------------------------------------
		public bool HasPassword()
		{
			return SdLockUnlock(SCSI_IOCTL_DATA_IN, new Byte[1])[0] != 0;
		}

		/// <summary>
		/// Sends SCSIOP_VENDOR_SD_LOCK_UNLOCK with Block as its data, in the direction given, and
		/// returns the data buffer afterwards.
		/// </summary>
		private Byte[] SdLockUnlock(byte Direction, Byte[] Block)
		{
			UInt32 uDataSize = 0;
			UInt32 length = (UInt32)Marshal.SizeOf(default(SCSI_PASS_THROUGH_DIRECT_WITH_BUFFER));
			SCSI_Base mySCSI = new SCSI_Base();
			UsbMassStorageDevice.CommandBlockWrapper cbw = new UsbMassStorageDevice.CommandBlockWrapper();
			cbw.CommandBlock_16 = new Byte[16];
			cbw.DataTransferLength = (UInt32)Block.Length;
			cbw.Flags = Direction;
			cbw.LUN = 0;
			cbw.CommandBlockLength = CDB10GENERIC_LENGTH;
			cbw.CommandBlock_16[0] = SCSIOP_VENDOR_SD_LOCK_UNLOCK;
			Byte[] data = new Byte[512];
			IntPtr pDataBuff = Marshal.AllocHGlobal(Block.Length);

			try
			{
				Marshal.Copy(Block, 0, pDataBuff, Block.Length);
				mySCSI.Init_scsi_struct(cbw, pDataBuff, 2, ref data);

				if (!mySCSI.Dev_io_ctl(_DiskHandle, mySCSI.IOCTL_SCSI_PASS_THROUGH_DIRECT, ref data, length, ref data, length, ref uDataSize, IntPtr.Zero))
				{
					throw new Exception("[Error] : The card refused the password command (error " + Marshal.GetLastWin32Error() + ").");
				}

				Marshal.Copy(pDataBuff, Block, 0, Block.Length);
				return Block;
			}
			finally
			{
				// Free memory
				Marshal.FreeHGlobal(pDataBuff);
			}
		}

		public IntPtr GetHandle()
		{
			return _DiskHandle;
		}

		public string GetDiskName()
		{
			return this._LastDiskName;
		}

		public bool GetLockStatus()
		{
			return (_Locker == null) ? false : _Locker.GetLockStatus();
		}

		/// <summary>
		/// Locking replaces any existing lock; unlocking releases and drops it. Ignored when
		/// lock-free.
		/// </summary>
		public void ForceLockControl(bool Lock)
		{
			// No any lock control if it lock free!
			if (_LockFree) return;

			if (Lock)
			{
				// Clear old locker if any and start a new locker
				if (_Locker != null) _Locker.Dispose();
				_Locker = new VolumeLock(_DiskHandle);
			}
			else
			{
				if (_Locker != null) _Locker.Dispose();
				_Locker = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) has already closed the disk, so this call only sees an invalid handle
			// and does nothing.
			CloseDisk();
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool Disposing)
		{
			// Alredy disposed? return to prevent duplicated free
			if (this._Disposed)
				return;

			// remove unmanaged resource
			CloseDisk();

			// Update state to Disposed
			this._Disposed = true;
		}
	}
}
