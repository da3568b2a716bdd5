using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SDK;

namespace Common
{
    /// <summary>
    /// IO File
    /// </summary>
    public class IoFile : IDisposable
    {
        /// <summary>
        /// -1 (INVALID_HANDLE_VALUE) means no file is open. Close checks for it.
        /// </summary>
        protected IntPtr _FileHandle;
        protected String _FileName;
        private bool Disposed = false;


        public IoFile()
        {
            _FileName = "";
            _FileHandle = new IntPtr(-1);
        }

        /// <summary>
        /// <param name="FileName"> File Name and path</param> <param name="DesiredAccess">DesiredAccess of File Readl-write or write</param>  <param name="CreationDisposition">Option Open the file exist or create new</param> <param name="ShareMode">Allows share-write or share-read</param>
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="DesiredAccess"></param>
        /// <param name="CreationDisposition"></param>
        /// <param name="ShareMode"></param>
        public IoFile(string FileName, uint DesiredAccess = 0xC0000000,             // GENERIC_READ | GENERIC_WRITE
                                                            uint CreationDisposition = 3,   // OPEN_EXISTING
                                                            uint ShareMode = 7              // FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE
        )

        {
            _FileName = FileName;
            Open(FileName, DesiredAccess, CreationDisposition, ShareMode);
        }

        // destroyer
        ~IoFile()                //destroyer
        {
            Dispose(false);
        }


        /// <summary>
        /// Open a file 
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="DesiredAccess"></param>
        /// <param name="CreationDisposition"></param>
        /// <param name="ShareMode"></param>
        public void Open(string FileName, uint DesiredAccess = 0xC0000000,              // GENERIC_READ | GENERIC_WRITE
                                                                uint CreationDisposition = 3,   // OPEN_EXISTING
                                                                uint ShareMode = 7)             // FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE
        {
            _FileHandle = WindowsAPI.CreateFile(FileName, DesiredAccess, ShareMode, IntPtr.Zero, CreationDisposition, 0x80, IntPtr.Zero);     // FILE_ATTRIBUTE_NORMAL
            if (_FileHandle == new IntPtr(-1))
            {
                throw new Exception("[Error] : Can't open file " + _FileName + ".");
            }
        }

        /// <summary>
        /// Close a file
        /// </summary>
        public void Close()
        {
            // Closing twice is a no-op, which Dispose relies on.
            if (_FileHandle == new IntPtr(-1))
            {
                return;
            }

            WindowsAPI.CloseHandle(_FileHandle);
            _FileHandle = new IntPtr(-1);
        }

        /// <summary>
        /// Read string... value get may have Endian problems?? 
        /// </summary>
        /// <param name="Value">buffer that save the read data</param>
        public void ReadString(ref byte[] Value)
        {
            // Assumes a 2-byte BOM followed by UTF-16 little-endian text, and keeps the low byte
            // of each unit. A 10-byte file gives 4 characters. Files under 4 bytes only zero the
            // existing Value.
            UInt64 Size = this.GetSize();

            if(Size >= 4)
            {

                byte[] Buffer;                                           // file data

                Buffer = new byte[Size];

                Value = new byte[(Buffer.Length / 2) - 1];               // minus Big Endian or Little Endian

                this.Seek(2, 0);                                         // File moves 2 bytes from FILE_BEGIN

                // Read throws unless exactly Size - 2 bytes arrive.
                this.Read(ref Buffer, (uint)Size - 2);                   // read a file

                for(int i = 0; i < Buffer.Length / 2 - 1; i++)
                {
                    Value[i] = Buffer[i * 2];
                }

            }
            else
            {
                Array.Clear(Value, 0, Value.Length);
            }


            return ;
        }

        /// <summary>
        /// Move the file pointer <param name="Position">移動的距離</param> <param name="From">起始位址 FILE_BEGIN, FILE_CURRENT, or FILE_END </param>
        /// </summary>
        /// <param name="Position"></param>
        /// <param name="From"></param>
        public void Seek(long Position, uint From)
        {
            // From is FILE_BEGIN (0), FILE_CURRENT (1) or FILE_END (2). Failure throws.
            if (!WindowsAPI.SetFilePointerEx(_FileHandle,
                                        Position,
                                        IntPtr.Zero,
                                        From))
            {
                throw new Exception("[Error] : Cannot set file pointer, " + _FileName + ".");

            }

            return;
        }

        /// <summary>
        /// GetFileSize bytes
        /// </summary>
        /// <returns></returns>
        public UInt64 GetSize()
        {
            long Size;

            if (!WindowsAPI.GetFileSizeEx(_FileHandle, out Size))
            {
                throw new Exception("[Error] : Can't Get File Size, " + _FileName + ".");

            }

            return (UInt64)Size;
        }

        /// <summary>
        /// Read a file
        /// </summary>
        /// <param name="OutBuf"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public bool Read(ref byte[] OutBuf, uint Count)
        {
            uint BytesRead = 0;

            bool Ret =  WindowsAPI.ReadFile(_FileHandle,
                                        OutBuf,
                                        Count,
                                        ref BytesRead,
                                        IntPtr.Zero);

            // A short read counts as a failure and throws.
            if ((Ret == true) && (BytesRead != Count))
            {
                Ret = false;
            }

            if (Ret == false)
            {
                throw new Exception("[Error] : Cannot read file, " + _FileName + ".");
            }

            return Ret;
        }

        /// <summary>
        /// Write a file
        /// </summary>
        /// <param name="WriteData"></param>
        /// <param name="WriteCount"></param>
        public void Write(ref byte[] WriteData, uint WriteCount)
        {
            uint BytesWrite;

            bool Ret =  WindowsAPI.WriteFile(_FileHandle,
                                    WriteData, 
                                    WriteCount,
                                    out BytesWrite, 
                                    IntPtr.Zero);

            if ((Ret == true) && (BytesWrite != WriteCount))
            {
                Ret = false;
            }

            // A failed write shows a message box and does not throw, so callers carry on.
            if (Ret == false)
            {
                MessageBox.Show("[Error] : Cannot write file, " + _FileName + ".", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            return;
        }

        /// <summary>
        /// Determine whether utf-16 file
        /// </summary>
        /// <returns></returns>
        public bool IsUTF16()
        {
            if (GetSize() < 2)
            {
                return false;
            }

            // Leaves the file pointer just after the two header bytes.
            this.Seek(0, 0);                                                // rewind to top of file

            byte[] Buffer = new byte[2];

            this.Read(ref Buffer, 2);                                                 // read header of file

            if ((Buffer[0] == 0xFF) && (Buffer[1] == 0xFE))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Write BOM if LittleEndian use latter bit in the first 16 bits.
        /// </summary>
        public void WriteByteOrderMarkOfLittleEndian()
        {
            byte[] BOM = System.Text.Encoding.Unicode.GetPreamble();             // get 0xFF, 0xFE  

            this.Write(ref BOM, (uint)BOM.Length);

            return;
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {

            // Closes the handle at once. The finalizer closes it only if Dispose was never called.
            Close();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deallocate managed resources
        /// </summary>
        /// <param name="Disposing"></param>
        protected virtual void Dispose(bool Disposing)
        {
            if (!this.Disposed)
            {
                Close();

                this.Disposed = true;
            }
        }
            
    }
}
