namespace Common
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// A thin wrapper over a native file handle, where -1 means no handle is open. Read failures
    /// throw, while write failures only show a message box.
    /// </summary>
    public class IoFile : IDisposable
    {
        protected nint _FileHandle;
        protected string _FileName;
        private bool Disposed = false;

        //===============================
        //  外部インターフェース
        //===============================

        public IoFile()
        {
            _FileName = "";
            _FileHandle = new System.IntPtr(-1);
        }

        public IoFile(string FileName, uint DesiredAccess = 0xC0000000 /* GENERIC_READ | GENERIC_WRITE */, uint CreationDisposition = 3 /* OPEN_EXISTING */, uint ShareMode = 0x00000007 /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */)
        {
            _FileName = FileName;
            Open(FileName, DesiredAccess, CreationDisposition, ShareMode);
        }

        ~IoFile() { Dispose(false); }

        public void Open(string FileName, uint DesiredAccess = 0xC0000000 /* GENERIC_READ | GENERIC_WRITE */, uint CreationDisposition = 3 /* OPEN_EXISTING */, uint ShareMode = 0x00000007 /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */)
        {
            _FileHandle = SDK.WindowsAPI.CreateFile(FileName, DesiredAccess, ShareMode, System.IntPtr.Zero, CreationDisposition, 0x00000080 /* FILE_ATTRIBUTE_NORMAL */, System.IntPtr.Zero);
            if(_FileHandle == new System.IntPtr(-1))
            {
                throw new Exception("[Error] : Can't open file " + _FileName + ".");
            }
        }

        public void Close()
        {
            if((int)_FileHandle == -1) return;
            SDK.WindowsAPI.CloseHandle(_FileHandle);
            _FileHandle = new System.IntPtr(-1);
        }

        /// <summary>
        /// The caller must already have seen a UTF-16LE BOM, because the first 2 bytes are skipped
        /// without being checked. Only the low byte of each unit is kept, and one final unit is
        /// dropped; for example, 10 bytes give 4 characters.
        /// </summary>
        public void ReadString(ref byte[] Value)
        {
            ulong size = this.GetSize();
            if(size >= 4)
            {
                byte[] utf_16_buf = new byte[size];

                Value = new byte[utf_16_buf.Length/ 2 - 1];               // Not includeing the last '\0' and Start from 2to the last;

                this.Seek(2, (uint)System.IO.SeekOrigin.Begin);
                this.Read(ref utf_16_buf, (uint)size - 2);

                for(int i = 0; i < utf_16_buf.Length/ 2 - 1; i++) Value[i] = utf_16_buf[i * 2];
            }
            else
            {
                // A file shorter than 4 bytes leaves Value at its old length with its contents set
                // to zero.
                Array.Clear(Value, 0, Value.Length);
            }
        }

        public void Seek(long Position, uint From)
        {
            if(SDK.WindowsAPI.SetFilePointerEx(_FileHandle, Position, System.IntPtr.Zero, From) == false)
            {
                throw new Exception("[Error] : Cannot set file pointer, " + _FileName + ".");
            }
        }

        public ulong GetSize()
        {
            long DataSize;
            if(SDK.WindowsAPI.GetFileSizeEx(_FileHandle, out DataSize) == false)
            {
                throw new Exception("[Error] : Can't Get File Size, " + _FileName + ".");
            }
            return (ulong)DataSize;
        }

        public bool Read(ref byte[] OutBuf, uint Count)
        {
            uint ReadBytes = 0;
            bool r = SDK.WindowsAPI.ReadFile(_FileHandle, OutBuf, Count, ref ReadBytes, System.IntPtr.Zero);
            if(r == true)
            {
                // A short read counts as a failure, so callers get exactly Count bytes or an
                // exception.
                if(ReadBytes != Count) r = false;
            }

            if(r == false)
            {
                throw new Exception("[Error] : Cannot read file, " + _FileName + ".");
            }
            return r;
        }

        public void Write(ref byte[] WriteData, uint WriteCount)
        {
            uint WroteByte;
            bool r = SDK.WindowsAPI.WriteFile(_FileHandle, WriteData, WriteCount, out WroteByte, System.IntPtr.Zero);
            if(r == true)
            {
                if(WroteByte != WriteCount) r = false;
            }
            // Write failures are not thrown; they show a dialog, so the caller carries on.
            if(r == false) MessageBox.Show("[Error] : Cannot write file, " + _FileName + ".", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public bool IsUTF16()
        {
            if(this.GetSize() < 2)
            {
                return false;
            }
            else
            {
                this.Seek(0, (uint)System.IO.SeekOrigin.Begin);
                byte[] Utf16Result = new byte[2];

                this.Read(ref Utf16Result, 2);
                if(Utf16Result[0] == 0xff && Utf16Result[1] == 0xfe) return true;
                else return false;
            }
        }

        public void WriteByteOrderMarkOfLittleEndian()
        {
            byte[] LittleEndian_BOM = System.Text.Encoding.Unicode.GetPreamble();
            this.Write(ref LittleEndian_BOM, (uint)LittleEndian_BOM.Length);
        }

        //-----------------------
        //  Dispose関連
        //-----------------------

        public void Dispose()
        {
            // Close is safe to call twice, since after the first call the handle is -1.
            this.Close();
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool Disposing)
        {
            if(!this.Disposed)
            {
                if(Disposing)
                {
                    // Release the managed resources you added in
                    // this derived class here.
                }

                // Release the native unmanaged resources you added in
                // this derived class here.
                this.Close();

                this.Disposed = true;
            }
        }
    }
}
