namespace Common
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class IniFile : IDisposable
    {
        public const uint FILE_OPEN_READ_WRITE = 0x00000000;
        public const uint FILE_CREATE_NEW      = 0x00000001;

        private StringBuilder _lpReturnedString;
        private int           _BufferSize;
        private string        _FileName;
        private string        _IniData;
        private bool          Disposed = false;

        protected Dictionary<string, Dictionary<string, string>> _SectionMap = new Dictionary<string, Dictionary<string, string>>();

        //-----------
        //  外部関数
        //-----------

        public IniFile(string FileName, bool AllData)
        {
            _FileName           = FileName;
            _BufferSize         = 512;
            _lpReturnedString   = new StringBuilder(_BufferSize);

            // A missing file is created empty first, so that the reads below and the native
            // profile calls always find a file.
            if(System.IO.File.Exists(FileName) == false)
                System.IO.File.Create(FileName).Dispose();

            if(AllData)
            {
                // The file is opened for reading only and with every share flag, so another handle
                // may still be writing it; the size read below can therefore be stale.
                using(IoFile ff = new IoFile(_FileName, 0x80000000 /* GENERIC_READ */, 3 /* OPEN_EXISTING */, 0x00000007 /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */))
                {
                    ulong size = ff.GetSize();

                    // Files shorter than 4 bytes are treated as empty and give an empty string
                    // rather than a null one.
                    if(size >= 4)
                    {
                        byte[] start_2byte = new byte[2];

                        ff.Read(ref start_2byte , 2);
                        // A leading FF FE marks UTF-16 little-endian text; those two bytes are
                        // skipped and the rest is read from offset 2, so the buffer holds size - 2
                        // bytes.
                        if(start_2byte[0] == 0xff && start_2byte[1] == 0xfe)            // Little Endian BOM
                        {
                            Array.Clear(start_2byte, 0, start_2byte.Length);
                            Array.Resize(ref start_2byte, (int)size - 2);

                            ff.Seek(2, (uint)System.IO.SeekOrigin.Begin);
                            ff.Read(ref start_2byte , (uint)size - 2);
                        }
                        else                                                            // ANSI
                        {
                            // Without that mark the whole file is read again, so the buffer holds
                            // size bytes.
                            Array.Clear(start_2byte, 0, start_2byte.Length);
                            Array.Resize(ref start_2byte, (int)size);

                            ff.Read(ref start_2byte , (uint)size);
                        }

                        // Only the low byte of each UTF-16 unit is kept, so any character above
                        // 0xFF is cut to its low byte. With an odd length the last byte is
                        // dropped; for example, 9 bytes give 4 characters.
                        byte[] IniData_1Byte = new byte[start_2byte.Length / 2];
                        for(int i = 0; i < start_2byte.Length / 2; i++)
                        {
                            IniData_1Byte[i] = start_2byte[i*2];
                        }
                        _IniData = System.Text.Encoding.ASCII.GetString(IniData_1Byte);
                    }
                    else
                        _IniData = "";
                }
            }
        }

        public IniFile(string Path, uint FileMode = FILE_OPEN_READ_WRITE)
        {
            this.Open(Path, FileMode);
        }

        public IniFile(uint RandomSeed, string Path, uint FileMode = FILE_OPEN_READ_WRITE)
        {
            this.Open(Path, FileMode, RandomSeed);
        }

        ~IniFile()          { Dispose(false); }

        //-----------
        //  内部関数
        //-----------

        public string ReadIniFile(string section, string key, string defaultValue)
        {
            SDK.WindowsAPI.GetPrivateProfileString(section, key, defaultValue, _lpReturnedString, _BufferSize, _FileName);
            // Values are written with a trailing ';', so every ';' is stripped on reading,
            // including any that belong to the value itself.
            return _lpReturnedString.ToString().Replace(";","");
        }
        public void WriteIniFile(string section, string key, object value)
        {
            // A null value is passed through as null, which makes the native call delete the key;
            // DeleteKey depends on this.
            SDK.WindowsAPI.WritePrivateProfileString(section, key, value == null ? null : value.ToString()+";", _FileName);
        }

        public void DeleteKey(string section, string key)
        {
            WriteIniFile(section, key, null);
        }

        public void Open(string FileName, uint FileMode)
        {
            _FileName = FileName;

            // FILE_CREATE_NEW skips loading, so the section map keeps whatever it held before.
            if(FileMode == FILE_CREATE_NEW)
            {
                return;
            }

            IniFileLoader IniText = new IniFileLoader(FileName);
            Load(ref IniText);
            IniText.Dispose();
        }

        public void Open(string FileName, uint FileMode, uint RandomSeed)
        {
            _FileName = FileName;

            if(FileMode == FILE_CREATE_NEW)
            {
                return;
            }

            IniFileLoader IniText = new IniFileLoader(FileName, RandomSeed);
            Load(ref IniText);
            IniText.Dispose();
        }

        /// <summary>
        /// The map is rebuilt from scratch. When a section name appears twice, only its first block
        /// is kept and the later one is dropped.
        /// </summary>
        protected void Load(ref IniFileLoader IniText)
        {
            _SectionMap.Clear();

            string section;
            section = "";

            while(IniText.End() == false)
            {
                //--------- get section ----------
                IniText.GetSection(ref section, ']');
                //--------------------------------

                if(IniText.End() == false)
                {
                    Dictionary<string, string> parameter;
                    parameter = new Dictionary<string, string>();

                    //--------- get Parameter ----------
                    IniText.GetParameter(ref parameter);
                    //--------------------------------

                    try
                    {
                        // Dictionary.Add throws ArgumentException on a duplicate key; that
                        // exception is caught here to keep the first section.
                        _SectionMap.Add(section, parameter);
                    }
                    catch(ArgumentException)
                    {
                        continue;
                    }
                }
            }

            // This holds the text after loading, so for a seeded file it is the descrambled text.
            _IniData = IniText.GetAllData();
        }

        public Dictionary<string, string> GetIniParameter(string SectionName)
        {
            if(_SectionMap.ContainsKey(SectionName))
            {
                // The live inner dictionary is returned, not a copy, so changes made by the caller
                // change the map. A missing section gives null.
                return _SectionMap[SectionName];
            }
            else
            {
                return null;
            }
        }

        public bool CheckValueExist(string Section, string Parameter)
        {
            if(_SectionMap.ContainsKey(Section) == true)
                if(_SectionMap[Section].ContainsKey(Parameter) == true) return true;
            return false;
        }

        /// <summary>
        /// Only the in-memory map changes here; nothing reaches disk until UpdateFile runs. A null
        /// Value throws.
        /// </summary>
        public void WriteIniValue(string Section, string Parameter, object Value)
        {
            //---------------------------
            //  Write to global variable
            //---------------------------

            string value = Value.ToString();
            Dictionary<string, string> Temp = new Dictionary<string, string>();

            if(_SectionMap.ContainsKey(Section) == true)
            {
                if(_SectionMap[Section].ContainsKey(Parameter) == true)
                {
                    Temp = _SectionMap[Section];
                    Temp[Parameter] = Value.ToString();
                    _SectionMap[Section] = Temp;
                }
                else _SectionMap[Section].Add(Parameter, value);
            }
            else
            {
                Temp.Add(Parameter, value);
                _SectionMap.Add(Section, Temp);
            }
        }

        public string ReadIniValue(string Section, string Parameter, string Defualt)
        {
            if(CheckValueExist(Section, Parameter))
            {
                string value =_SectionMap[Section][Parameter];
                // A value that opens with a quote is cut at the next quote. For example, "ab"cd
                // gives ab. If there is no closing quote, the value is returned unchanged.
                if(value.Length > 0 && value.Substring(0, 1) == "\"")
                {
                    int end_comma = value.IndexOf("\"", 1);
                    if(end_comma != -1)
                        return value.Substring(1, end_comma - 1);
                }
                return value;
            }
            else
                return Defualt;
        }

        public void ReadIniValueToList(string Section, string Parameter, string SplitChar, ref List<string> OutBuffer, int RealItemCount = -1)
        {
            string buffer;

            // Tabs are removed before splitting. A missing key reads as "", which still adds one
            // empty item.
            buffer = ReadIniValue(Section, Parameter, "").Replace("\t","");

            int i = buffer.IndexOf(SplitChar);

            if(i == -1)
            {
                OutBuffer.Add(buffer);
            }
            else
            {
                OutBuffer.Add(buffer.Substring(0, i));
                // Runs of the split character count as one separator. For example, "a,,b" with ','
                // gives a and b. j may become -1 when nothing follows the last separator.
                int j = GeneralFunc.Find_first_not_of(buffer, SplitChar, i + 1);
                i = buffer.IndexOf(SplitChar, j);

                while(i != -1)
                {
                    OutBuffer.Add(buffer.Substring(j, i - j));
                    j = GeneralFunc.Find_first_not_of(buffer, SplitChar, i + 1);
                    i = buffer.IndexOf(SplitChar, j);
                }
                OutBuffer.Add(buffer.Substring(j, buffer.Length - j));
            }

            // With -1 any number of items is accepted. Otherwise too few items throws and extra
            // items are cut off.
            if(RealItemCount == -1)                                     // 不定
            {

            }
            else
            {
                if(OutBuffer.Count < RealItemCount)
                {
                    throw new Exception
                    (
                        "[Ini File Error] "             + _FileName                         + "\n" +
                        " : Actual integer count = "    + OutBuffer.Count.ToString()        + ", not " +
                        RealItemCount.ToString()        + " when Read \"" + Parameter       + "\" in the [" +
                        Section + "]."
                    );
                }
                else if(OutBuffer.Count > RealItemCount)                // You have more parameter
                {
                    OutBuffer.RemoveRange(RealItemCount, OutBuffer.Count -RealItemCount);
                }
            }
        }

        public string ReadIniAllData()
        {
            return _IniData;
        }

        //---------------
        //  入出力関数
        //---------------

        public void UpdateFile()
        {
            // CREATE_ALWAYS truncates the file, and the whole map is rewritten as UTF-16LE with a
            // BOM. Comments and the original order of the file are lost, and the sections come out
            // in the order the dictionary enumerates them.
            IoFile file = new IoFile(_FileName, 0x40000000 /* GENERIC_WRITE */, 2 /* CREATE_ALWAYS */, 0x00000007 /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */);

            file.WriteByteOrderMarkOfLittleEndian();

            foreach(KeyValuePair<string, Dictionary<string, string> > section1 in _SectionMap)
            {
                byte[] buffer;
                buffer = Encoding.Unicode.GetBytes('[' + section1.Key + ']' + "\r\n");
                file.Write(ref buffer, (uint)buffer.Length);

                foreach(KeyValuePair<string, string> parameter1 in _SectionMap[section1.Key])
                {
                    // Each value gets the ';' terminator that the loader uses to find where a
                    // value ends.
                    buffer = Encoding.Unicode.GetBytes(parameter1.Key + '=' + parameter1.Value + ';' + "\r\n");
                    file.Write(ref buffer, (uint)buffer.Length);
                }

                buffer = Encoding.Unicode.GetBytes("\r\n");
                file.Write(ref buffer, (uint)buffer.Length);
            }
        }

        //-----------------------
        //  Dispose関連
        //-----------------------

        public void Dispose()
        {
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

                this.Disposed = true;
            }
        }
    }
}
