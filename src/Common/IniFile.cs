using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Keeps two views of one file. ReadIniFile, WriteIniFile and DeleteKey go straight to disk
    /// through the Windows profile API. The section map is filled by IniFileLoader and reaches disk
    /// only when UpdateFile runs.
    /// </summary>
    public class IniFile : IDisposable
    {
        /// <summary>
        /// Maps a section name to its parameter-to-value dictionary. Load fills it. WriteIniValue
        /// changes only this map until UpdateFile rewrites the file.
        /// </summary>
        protected System.Collections.Generic.Dictionary <string, System.Collections.Generic.Dictionary <string, string>> _SectionMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();                        

        public const uint FILE_OPEN_READ_WRITE = 0x00000000;
        /// <summary>
        /// FILE_CREATE_NEW makes Open skip loading, so a new object starts with an empty map.
        /// </summary>
        public const uint FILE_CREATE_NEW = 0x00000001;


        private System.Text.StringBuilder _lpReturnedString;
        private int _BufferSize;

        private String _FileName;
        private String _IniData;

        private bool Disposed = false;

        /// <summary>
        /// 如果parse第二個參數為true時: 使用此constructor可以把檔案整個讀出來(包含註解), 可以使用ReadIniAllData來讀取
        /// 一般ini解析，使用上面的constructor即可
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="AllData"></param>
        public IniFile(String FileName, bool AllData)
        {

            _FileName = FileName;                       //Get ini FileName

            // Sets the buffer for GetPrivateProfileString. Values longer than this come back
            // truncated by the API.
            _BufferSize = 512;                          //set buffer count

            _lpReturnedString = new System.Text.StringBuilder(_BufferSize);       //Initial buffer space

            // A missing file is created empty so the OPEN_EXISTING open below and the profile API
            // calls find it.
            if( File.Exists(FileName) == false )
            {
                File.Create(FileName).Dispose();
            }

            // With AllData false only the file name is kept. The map stays empty and
            // ReadIniAllData returns null.
            if (AllData == true)                                                                // If open mode is open all date then read all file data.
            {                       


                using ( IoFile HostIni = new IoFile( _FileName, 
                                                 0x80000000,                                    // GENERIC_READ
                                                 3,                                             // OPEN_EXISTING
                                                 7))                                            // FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE
                {
                    UInt64 InAllFileSize = HostIni.GetSize();

                    // Files under 4 bytes give an empty string, which includes a file holding only
                    // a 2-byte BOM.
                    if (InAllFileSize >= 4)
                    {
                        byte[] InBuffer = new byte[2];

                        HostIni.Read(ref InBuffer, 2);

                        // When a UTF-16 little-endian BOM is present, its two bytes are left out
                        // of the buffer.
                        if ((InBuffer[0] == 0xFF) && (InBuffer[1] == 0xFE))                          // Check first 16 bit is FF FE.
                        {
                            Array.Clear(InBuffer, 0, InBuffer.Length);

                            Array.Resize(ref InBuffer, (int)InAllFileSize - 2);                      // resize buffer to fit file size
                            HostIni.Seek(2, 0);                                                      // move file point to begin. if first 16 bit is FF FE
                            HostIni.Read(ref InBuffer, (uint)InAllFileSize - 2);                     // read all file
                        }
                        else
                        {
                            Array.Clear(InBuffer, 0, InBuffer.Length);
                            Array.Resize(ref InBuffer, (int)InAllFileSize);                         // resize buffer to fit file size
                            HostIni.Read(ref InBuffer, (uint)InAllFileSize);                        // read all file
                        }

                        // Keeps only the low byte of each UTF-16 unit, so only ASCII text
                        // survives. For example, bytes 41 00 42 00 give "AB". An odd trailing byte
                        // is dropped.
                        byte[] OutBuffer = new byte[InBuffer.Length / 2];
                        for (int i = 0; i < (InBuffer.Length / 2); i++)
                        {
                            OutBuffer[i] = InBuffer[i * 2];
                        }

                        _IniData = System.Text.Encoding.ASCII.GetString(OutBuffer);                 // save all data in string.
                    }
                    else
                    {
                        _IniData = "";
                    }
                }
            }

            return;
        }


        /// <summary>
        /// Constuctor used by this class. It Loader and parserfile<param name="FileMode">use flag FILE_OPEN_READ_WRITE or FILE_CREATE_NEW</param>
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="FileMode"></param>
        public IniFile(String Path, uint FileMode = FILE_OPEN_READ_WRITE)                //Constuctor used by this class.
        {
            // Parses the whole file through IniFileLoader. A missing file or bad comment syntax
            // throws out of the constructor.
            Open(Path, FileMode);

            return;
        }


        /// <summary>
        /// Constuctor used by this class. It Loader and parserfile<param name="RandomSeed">Random Seed</param>
        /// </summary>
        /// <param name="RandomSeed"></param>
        /// <param name="Path"></param>
        /// <param name="FileMode"></param>
        public IniFile(uint RandomSeed,String Path, uint FileMode = FILE_OPEN_READ_WRITE)           //Constuctor used by this class. random read
        {
            // The seed must be the one the file was scrambled with. Any other seed changes the low
            // nibble of each byte, and parsing may throw or return wrong values.
            Open(Path, FileMode, RandomSeed);

            return;
        }


        /// <summary>
        /// Destroy 
        /// </summary>
        ~IniFile()                   //Destroy 
        {

            Dispose(false);
         }
        
        /// <summary>
        /// //Instantiate inputs
        /// //This subroutine reads the ini file and determine the parameters according to the VAR named had been passed
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public String ReadIniFile(String section, String key, String defaultValue)       //Instantiate inputs  //function read ini file by VAR editing
        {
            string SectionValue;

            SDK.WindowsAPI.GetPrivateProfileString(section, key, defaultValue,
                                              _lpReturnedString, _BufferSize, _FileName);

            SectionValue = _lpReturnedString.ToString();
            // Every ';' is removed so values written by WriteIniFile, which appends one, read back
            // unchanged. A ';' inside a stored value is removed too.
            SectionValue = SectionValue.Replace(";", "");

            return SectionValue;
        }


        /// <summary>
        /// Function use to write Ini files.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void WriteIniFile(String section, String key, Object value)           //Function use to write Ini files.
        {
            //This subroutine help to write the Ini file
            String StrValue = (value == null) ? null : value.ToString() + ";";

            // A null value removes the key through the profile API, which DeleteKey relies on. Any
            // other value gets a trailing ';', matching the layout UpdateFile writes.
            SDK.WindowsAPI.WritePrivateProfileString(section, key, StrValue, _FileName);

            return;
        }


        /// <summary>
        /// This subroutine delete the VAR has been passed
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        public void DeleteKey(String section, String key)
        {
            //Delete Ini file.
            //This subroutine delete the VAR has been passed
            WriteIniFile(section, key, null);

            return;
        }

        /// <summary>
        /// Open INI file and parser... <param name="FileName">INIT path and file name</param> <param name="FileMode">Open flsg</param>
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileMode"></param>
        public void Open(String FileName, uint FileMode)
        {
            _FileName = FileName;

            // FILE_CREATE_NEW does not touch the file or the map. The file is created later by
            // UpdateFile.
            if (FileMode == FILE_CREATE_NEW)
            {
                return;
            }

            IniFileLoader FileControl = new IniFileLoader(FileName);

            // Load clears the map first, so a second Open replaces everything parsed before.
            this.Load(ref FileControl);

            FileControl.Dispose();

            return;
        }

        /// <summary>
        /// Open INI files Random read and parser... <param name="FileName">INIT path and file name</param> <param name="FileMode">Open flsg</param> <param name="RandomSeed">Ini file open Random code</param>
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileMode"></param>
        /// <param name="RandomSeed"></param>
        public void Open(String FileName, uint FileMode, uint RandomSeed)
        {
            _FileName = FileName;

            if (FileMode == FILE_CREATE_NEW)
            {
                return;
            }

            IniFileLoader FileControl = new IniFileLoader(FileName, RandomSeed);

            this.Load(ref FileControl);

            FileControl.Dispose();

            return;
        }

        /// <summary>
        /// Load ini file into the Section dictionary.
        /// </summary>
        /// <param name="IniText"></param>
        protected void Load(ref IniFileLoader IniText)
        {
            

            _SectionMap.Clear();

            String SectionName = "";

            // Each pass reads one "[name]" followed by its key=value; pairs up to the next '['.
            // When no '[' is left, GetSection moves the position to the end, which stops the loop.
            while (IniText.End() == false)
            {
                IniText.GetSection(ref SectionName, ']');

                if (IniText.End() == false)
                {
                    System.Collections.Generic.Dictionary<string, string> Param = new Dictionary<string, string>();

                    IniText.GetParameter(ref Param);

                    // If a section name repeats, the first occurrence is kept and the later
                    // parameters are discarded.
                    try
                    {
                        _SectionMap.Add(SectionName, Param);
                    }
                    catch (ArgumentException)
                    {
         //Do nothing
                    }
                }
                else
                {
                    break;
                }
            }

            // Stores the descrambled text, one byte per character, comments included.
            _IniData = IniText.GetAllData();

            return;
        }

        /// <summary>
        /// Get Ini file Section Dictionary data <param name="SectionName"> Section Name</param>
        /// </summary>
        /// <param name="SectionName"></param>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, string> GetIniParameter(String SectionName)
        {
            // Returns null for an unknown section. The returned dictionary is the live map entry,
            // so edits to it are written by UpdateFile.
            if (_SectionMap.ContainsKey(SectionName) == true)
            {
                return _SectionMap[SectionName];
            }

            return null;
        }

        /// <summary>
        /// check ini file data is exist. <param name="Section">Ini File Section</param> <param name="Parameter">Ini file parameter</param>
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Parameter"></param>
        /// <returns></returns>
        public Boolean CheckValueExist(String Section, String Parameter)
        {
            if (_SectionMap.ContainsKey(Section) == true)
            {
                if (_SectionMap[Section].ContainsKey(Parameter) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Write ini parameter data (must update file, other wise the modify data was not communicated with the file.)
        /// check Ini file Section and Parameter. if both of the key was exist, then new value.
        /// if parameter is not exist, then add item
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Parameter"></param>
        /// <param name="Value"></param>
        public void WriteIniValue(String Section, String Parameter, Object Value)
        {
            // Value must not be null, because ToString is called on it before any check.
            String InValue = Value.ToString();

            System.Collections.Generic.Dictionary<string, string> TempDictionary = new Dictionary<string, string>();

            // Three cases: replace an existing parameter, add a parameter to an existing section,
            // or create the section with this one parameter.
            if (this._SectionMap.ContainsKey(Section) == true)
            {
                if (this._SectionMap[Section].ContainsKey(Parameter) == true)
                {
                    this._SectionMap[Section][Parameter] = InValue;
                }
                else
                {
                    this._SectionMap[Section].Add(Parameter, InValue);
                }
            }
            else
            {
                TempDictionary.Add(Parameter, InValue);

                this._SectionMap.Add(Section, TempDictionary);
            }

            return;
        }


        /// <summary>
        /// Read ini parameter data, if not exist, then return default value.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Parameter"></param>
        /// <param name="Defualt"></param>
        /// <returns></returns>
        public String ReadIniValue(String Section, String Parameter, String Defualt)
        {
            String RetStr;

            if (CheckValueExist(Section, Parameter) == true)
            {
                RetStr = _SectionMap[Section][Parameter];     // get ini file data <section, Dictionary> <Dictionary<parameter, value>

                // A value that starts with a double quote returns the text up to the next quote.
                // For example, "\"a b\" x" gives "a b". Without a closing quote the raw value,
                // quote included, is returned.
                if (RetStr.Length > 0 && RetStr.Substring(0, 1) == "\"")
                {
                    int EndQuotePos;

                    EndQuotePos = RetStr.IndexOf("\"", 1);

                    if (EndQuotePos != -1)
                    {
                        return RetStr.Substring(1, EndQuotePos-1);
                    }
                }

                return RetStr;                                // return the data string

            }
                
            return Defualt;
        }

        /// <summary>
        /// Read ini parameter data, split sub string by symbol. if not exist, then return default value."/>
        /// if read data is struct type as "3, 10, 23,", we add list to resaption. if (RealItemCount != -1) then real item cout must equals to RealItemCount or throw a exption.
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Parameter"></param>
        /// <param name="SplitChar"></param>
        /// <param name="OutBuffer"></param>
        /// <param name="RealItemCount"></param>
        public void ReadIniValueToList(String Section, String Parameter, String SplitChar, ref List<string> OutBuffer, int RealItemCount = -1)
        {
            // Tabs and trailing separators are stripped before splitting, but spaces are kept. A
            // missing parameter reads as "" and adds one empty item.
            String TempString = ReadIniValue(Section, Parameter, "").Replace("\t", "").TrimEnd(SplitChar.ToCharArray());

            int size = TempString.IndexOf(SplitChar);
            if (size != -1)                                     // if 1st data exist, then parser.
            {
                OutBuffer.Add(TempString.Substring(0, size));   // Add first subdata

                int pos = GeneralFunc.Find_first_not_of(TempString, SplitChar, size + 1);          // Find separator
                size = TempString.IndexOf(SplitChar, pos);              // find spliit key statr position.

                // Split string
                while (size != -1)
                {
                    // data block                       
                    OutBuffer.Add(TempString.Substring(pos, size - pos));

                    pos = GeneralFunc.Find_first_not_of(TempString, SplitChar, size + 1);

                    size = TempString.IndexOf(SplitChar, pos);
                }

                // The last data
                OutBuffer.Add(TempString.Substring(pos, TempString.Length - pos));

            }
            else
            {
                OutBuffer.Add(TempString);
            }

            if (RealItemCount == -1)                             // The number of real data is unknow.
            {
                return;
            }

            // OutBuffer is not cleared, so items already in it count toward RealItemCount. Too few
            // items throws. Extra items are trimmed from the end.
            if (OutBuffer.Count < RealItemCount)                // The number of real data is unmatch to read information.
            {
                throw new Exception("[Ini File Error] " + _FileName + "\n : Actual integer count = " +
                                     OutBuffer.Count.ToString() + ", not " + RealItemCount.ToString() +
                                     " when Read \"" + Parameter + "\" in the [" + Section + "].");
          
            }

            // Delete sub string
            if (OutBuffer.Count > RealItemCount)
            {
                OutBuffer.RemoveRange(RealItemCount, OutBuffer.Count-RealItemCount);
            }

            return;

        }

        /// <summary>
        /// For Intial file when open file mode was FILE_OPEN_READ_WRITE, after read ini file, you can use this function to get all file data.
        /// </summary>
        /// <returns></returns>
        public String ReadIniAllData()                   //After read ini file, you can use this function to get all file data.
        {
            // Null unless the file was loaded, or the AllData constructor was used.
            return _IniData;
        }


       
        /// <summary>
        /// Dictionary <Section In Dictionary<Parameter, Value> > </summary>
        /// </summary>
        public void UpdateFile()
        {

            // CREATE_ALWAYS truncates the file. Comments, sections not in the map, and any
            // scrambling are lost. The file is rewritten as plain UTF-16 little-endian.
            IoFile file = new IoFile(this._FileName, 0x40000000, 2,                                                     // GENERIC_WRITE, CREATE_ALWAYS
                                       7);                                                                              // FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE

            // The BOM must come first because IoFile.ReadString always skips the first two bytes.
            file.WriteByteOrderMarkOfLittleEndian();                                                                    // Writre BOM data first in utf-16

            foreach (var Section in _SectionMap)
            {
                byte[] Buffer = Encoding.Unicode.GetBytes("[" + Section.Key + "]\r\n");                                 // write [Section_key]                                      
                file.Write(ref Buffer, (uint)Buffer.Length);                                                            // write buffer

                foreach (KeyValuePair <string, string> Item in this._SectionMap[Section.Key])                           // Write Parameter=Value;
                {
                    // write ini file
                    Buffer = Encoding.Unicode.GetBytes(Item.Key + "=" + Item.Value + ";\r\n");                          // wriet Parameter=Vale;
                    file.Write(ref Buffer, (uint)Buffer.Length);                                                        // Write Buffer
                }

                Buffer = Encoding.Unicode.GetBytes("\r\n");                                                             // Write \r\n
                file.Write(ref Buffer, (uint)Buffer.Length);                                                            // write buffer


            }

            file.Dispose();                                                                                             // close the file

            return;
        }

        /// <summary>
        /// IDisposable...
        /// </summary>
        public void Dispose()
        {

            // Only a flag is set. IniFile keeps no handle open between calls.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Edit Ini File System deallocate managed resources
        /// </summary>
        /// <param name="Disposing"></param>
        protected virtual void Dispose(bool Disposing)
        {
            if (!Disposed)
            {
                Disposed = true;
            }

            return;
        }
    }
}
