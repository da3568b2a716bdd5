/*
 * Static helpers for a device tool: ASCII scanning and space tokenizing, parsing space-separated
 * hex text into decimal strings or bytes, copying a MassBulkControl struct into raw bytes, setting
 * single bits in a byte array, a Windows 7 check, and 32-bit byte reversal. Find_first_not_of is
 * the shared building block that SplitString and both hex parsers call to skip separators. No
 * state is kept between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using static Common.UsbMassStorageDevice;

namespace Common
{
    public class GeneralFunc
    {
        /// <summary>
        /// Returns the index of the first character at or after StartIndex that matches none of the
        /// characters in Key, or -1 if there is none. For example, ("  ab", " ", 0) returns 2.
        /// </summary>
        public static int Find_first_not_of(string SourceText, string Key, int StartIndex)
        {
            int KeyLen = Key.Length;

            // Both strings are compared as ASCII bytes, one byte per character.
            byte[] TmpKey = ASCIIEncoding.ASCII.GetBytes(Key);
            byte[] OByte = ASCIIEncoding.ASCII.GetBytes(SourceText);

            bool flag = false;
            //Source 尋找Key
            while(false == flag)
            {
                if (OByte.Length <= StartIndex) return -1;
                for (int j = 0; j < KeyLen; j++)
                {
                    // flag ends up true only when the byte differs from every key byte, because
                    // any match sets it false and breaks out of the loop.
                    if (OByte[StartIndex] != TmpKey[j])//沒值
                    {
                        flag = true;
                    }
                    else//有值
                    {
                        flag = false;
                        break;
                    }
                }
                StartIndex++;
            }
            // StartIndex was advanced once past the found position, so it is stepped back here.
            return StartIndex - 1;
        }

        /// <summary>
        /// Scans backward from index end and returns the last index whose character matches none of
        /// Key's characters, or -1 if every character from end down to 0 is in Key. end must be
        /// less than Text.Length.
        /// </summary>
        public static int Find_last_not_of(string Text, string Key, int end)
        {
            int KeyLen = Key.Length;
            byte[] TmpKey = ASCIIEncoding.ASCII.GetBytes(Key);
            bool flag = false;
            //Source 尋找Key
            while(false == flag)
            {
                if (end < 0) return -1;

                for (int j = 0; j < KeyLen; j++)
                {
                    // Compares the UTF-16 character directly with the key's ASCII byte value.
                    if (Text[end] != TmpKey[j])//沒值
                    {
                        flag = true;
                    }
                    else//有值
                    {
                        flag = false;
                        break;
                    }
                }
                end--;
            }

            // end was decremented once past the found position.
            return end + 1;
        }

        /// <summary>
        /// 已Space分割字串
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="SplitChars"></param>
        /// <param name="DataList"></param>
        public static void SplitString(string Data, string SplitChars, ref List<string> DataList)
        {
            // Appends the tokens to DataList without clearing it first, so earlier entries are
            // kept. For example, "a  bc" split on " " adds "a" and "bc", and runs of separators or
            // trailing separators never produce empty tokens.
            char[] seps = SplitChars.ToCharArray();

            int start = Find_first_not_of(Data, SplitChars, 0);
            int end = -1;
            while (start != -1)
            {
                // Searching from start + 1 is enough, because the character at start is known not
                // to be a separator.
                end = Data.IndexOfAny(seps, start + 1);
                if (end == -1)
                {
                    DataList.Add(Data.Substring(start, Data.Length - start));
                    break;
                }

                DataList.Add(Data.Substring(start, end - start));

                start = Find_first_not_of(Data, SplitChars, end + 1);
            }
        }

        /// <summary>
		/// HEX String 轉換為Dec String
		/// </summary>
        /// <param name="SourceData"></param>
        /// <returns></returns>
		public static List<string> HexStringToDecString(Object SourceData)
        {
            // GetType runs before the try block, so a null argument throws NullReferenceException
            // instead of the wrapped exception below.
            Type t = SourceData.GetType();
            List<string> DataList = new List<string>();
            try
            {
                // Line breaks become spaces so that multi-line input splits the same way as
                // single-line input, and trailing spaces are dropped.
                string HexText = SourceData.ToString().Replace("\r\n", " ").TrimEnd(' ');
                // -1 here means the trimmed text is empty, and that case falls through to the else
                // branch.
                int start = Find_first_not_of(HexText, " ", 0);
                if(start != -1) 
                {
                    int end = HexText.IndexOf(" ", start);
                    while (end != -1)
                    {
                        // Each token is parsed as base-16 UInt32 and stored in decimal, so "0A FF"
                        // yields "10" and "255".
                        DataList.Add(Convert.ToUInt32(HexText.Substring(start, end - start), 16).ToString());
                        start = Find_first_not_of(HexText, " ", end + 1);
                        end = HexText.IndexOf(" ", start);
                    }
                    DataList.Add(Convert.ToUInt32(HexText.Substring(start, HexText.Length - start), 16).ToString());
                }
                else
                {
                    // An empty string cannot be parsed, so this throws and reaches the catch
                    // block.
                    DataList.Add(Convert.ToUInt32(HexText, 16).ToString());
                }
            }
            catch(Exception)
            {
                DataList.Clear();
                // Any parse failure is replaced with this new exception, and the original
                // exception is not attached to it.
                throw new Exception("Find_frist_not_of() 未有" + t.Name + "類型實作.");
            }
            
            return DataList;
        }

        /// <summary>
        /// HEX String 轉換為byte[]
        /// </summary>
        /// <param name="SourceData"></param>
        /// <returns></returns>
        public static byte[] HexStringToByteArray(String SourceData)
        {
            List<string> DataList = new List<string>();
            byte[] byteRTN;
            try
            {
                string HexText = SourceData.Replace("\r\n", " ").TrimEnd(' ');
                int start = Find_first_not_of(HexText, " ", 0);
                if (start != -1)
                {
                    int end = HexText.IndexOf(" ", start);
                    while (end != -1)
                    {
                        DataList.Add(Convert.ToUInt32(HexText.Substring(start, end - start), 16).ToString());
                        start = Find_first_not_of(HexText, " ", end + 1);
                        end = HexText.IndexOf(" ", start);
                    }
                    DataList.Add(Convert.ToUInt32(HexText.Substring(start, HexText.Length - start), 16).ToString());
                }
                else
                {
                    DataList.Add(Convert.ToUInt32(HexText, 16).ToString());
                }

                byteRTN = new byte[DataList.Count];
                for (int i = 0; i < DataList.Count; i++)
                {
                    // The decimal text is parsed back into a byte, so a token above FF, such as
                    // "1FF", throws OverflowException and is reported by the catch block.
                    byteRTN[i] = byte.Parse(DataList[i]);
                }
            }
            catch (Exception)
            {
                DataList.Clear();
                throw new Exception("[Error] HexStringToByteArray().");
            }

            return byteRTN;
        }

        /// <summary>
        /// 將Struct資料轉Byte陣列
        /// </summary>
        /// <param name="massBulkControl"></param>
        /// <returns></returns>
        public static byte[] StructToBytes(MassBulkControl massBulkControl)
        {
            // Marshal.SizeOf gives the struct's unmanaged layout size, which sets the length of
            // the returned array.
            int len = Marshal.SizeOf(massBulkControl);
            byte[] arr = new byte[len];
            IntPtr structPtr = Marshal.AllocHGlobal(len);
            // fDeleteOld is false because the buffer was just allocated and holds no earlier
            // structure.
            Marshal.StructureToPtr(massBulkControl, structPtr, false);
            Marshal.Copy(structPtr, arr, 0, len);
            Marshal.FreeHGlobal(structPtr);
            return arr;
        }

        /// <summary>
        /// 設置陣列Bit
        /// </summary>
        /// <param name="SourceArray"></param>
        /// <param name="Position"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static byte[] ArraySet(byte[] SourceArray, uint Position, bool Value)
        {
            int vLen = SourceArray.Length;

            // The ulong casts keep Length * 8 from overflowing. A Position past the end of the
            // array leaves the array unchanged.
            if ((ulong)Position < (ulong)vLen * 8)
            {
                // Bits are numbered from the least significant bit of byte 0. Position 10 selects
                // byte 1, bit 2, with mask 0x04.
                uint nBitPos = Position % 8;
               
                if (Value)
                    SourceArray[Position / 8] |= (byte)(1 << (int)nBitPos);
                else
                    SourceArray[Position / 8] &= (byte)~(1 << (int)nBitPos);
            }

            // The array is changed in place, and the same instance is returned.
            return SourceArray;
        }

        /// <summary>
        /// windows7以上測試
        /// </summary>
        /// <returns></returns>
        public static bool IsWindows7Greater()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT &&            //must on Windows2000 or greater NT-based OS
                   Environment.OSVersion.Version >= new Version(6, 1);//Vista is Version 6.0, Win7 is Version 6.1
        }

        /// <summary>
        /// 反轉Value
        /// </summary>
        /// <typeparam name="InType"></typeparam>
        /// <typeparam name="OutType"></typeparam>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static OutType ReverseValue<InType, OutType>(InType Value)
        {
            // Swaps the byte order of Value as a 32-bit unsigned integer, using TypeConverters to
            // convert into and out of UInt32.
            TypeConverter Converter = TypeDescriptor.GetConverter(Value);
            OutType RTNDataobj = default(OutType);
            if(Converter.CanConvertTo(typeof(UInt32)))
            {
                uint pValue = (uint)Converter.ConvertTo(Value, typeof(UInt32));
                byte[] TmpData = BitConverter.GetBytes(pValue);
                // Reversing the four bytes turns 0x12345678 into 0x78563412. Narrower inputs are
                // still widened to 32 bits first, so 0x1234 becomes 0x34120000.
                Array.Reverse(TmpData);
                uint ReversedValue = BitConverter.ToUInt32(TmpData, 0);
                Converter = TypeDescriptor.GetConverter(ReversedValue);
                if (Converter.CanConvertTo(typeof(OutType)))
                {
                    RTNDataobj = (OutType)Converter.ConvertTo(ReversedValue, typeof(OutType));
                    return RTNDataobj;
                }
            }

            // This value is default(OutType), reached when either converter cannot perform its
            // conversion.
            return RTNDataobj;
        }
    }
}
