/*
 * Holds an exclusive volume lock on a handle it does not close. The constructor tries to lock,
 * Unlock and Dispose release it, and _LockStatus records whether the last request succeeded. On
 * systems older than Windows 7 no request is sent, so the status stays false.
 */
using System;
using System.Runtime.InteropServices;
using SDK;

namespace Common
{
	public class VolumeLock : IDisposable
	{
		private IntPtr _Handle;
		private bool _LockStatus;
		private bool _Disposed;

		public VolumeLock(IntPtr hendle)
		{
			_Handle = hendle;
			_LockStatus = false;
			Lock();
		}

		public void Lock()
		{
			if (_LockStatus == false)
			{
				if (LockUnLockVolume(FSCtlValue.FSCTL_LOCK_VOLUME))
				{
					_LockStatus = true;
				}
			}
		}

		public void Unlock()
		{
			if (_LockStatus == true)
			{
				if (LockUnLockVolume(FSCtlValue.FSCTL_UNLOCK_VOLUME))
				{
					_LockStatus = false;
				}
			}
		}

		public bool GetLockStatus()
		{
			return _LockStatus;
		}

		private bool LockUnLockVolume(uint ControlCode)
		{
			UInt32 tempOut = 0;
			bool status;
			if (GeneralFunc.IsWindows7Greater())
			{
				// USBDisk may not ready, so retry 3 times
				for (UInt32 i = 0; i < 3; i++)
				{
					// Lock & Unlock USBDisk Drive
					status = WindowsAPI.DeviceIoControl(_Handle, ControlCode, IntPtr.Zero, 0x0000, IntPtr.Zero, 0x0000, ref tempOut, IntPtr.Zero);

					// OK!
					if (status == true) return true;

					// Fail? and this is last one, raise an exception.
					if (i == 2)
					{
						if (ControlCode == FSCtlValue.FSCTL_LOCK_VOLUME)
							throw new Exception("[Lock]: Cannot open USB device.");
						else
							throw new Exception("[UnLock]: Cannot open USB device.");
					}
					// Reached only after the first and second failures, so a failing request waits
					// 500 ms in all before the third attempt throws.
					System.Threading.Thread.Sleep(250);
				}
			}
			// Reached only when the OS check fails, because the loop either returns true or
			// throws.
			return false;
		}

		public void Dispose()
		{
			Dispose(true);
			Unlock();
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool Disposing)
		{
			// Alredy disposed? return to prevent duplicated free
			if (this._Disposed)
				return;

			Unlock();

			// Update state to Disposed
			this._Disposed = true;
		}
	}
}
