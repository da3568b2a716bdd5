using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Loader a ini file and parser
    /// </summary>
    public class IniFileLoader : IDisposable
    {
        private int _Position;
        private int _StartOfComment;
        /// <summary>
        /// -1 makes the first comment search start at index 0. When no comment remains, both fields
        /// equal the text length, so the comment checks never match.
        /// </summary>
        private int _EndOfComment = -1;
        private string _FileName = "";

        private byte[] _Text = new byte[1];
        private bool Disposed = false;

        /// <summary>
        /// Loader a ini file and parser: if file path & name wrong, then include error exception
        /// </summary>
        /// <param name="FileName"> path + file name</param>
        public IniFileLoader (String FileName)
        {
            _FileName = FileName;
            _Position = 0;
            _StartOfComment = 0;
            _EndOfComment = -1;                                             // no  comment

            try
            {
                using ( IoFile TextControl = new IoFile( FileName, 
                                                        0x80000000,         // GENERIC_READ
                                                        3,                  // OPEN_EXISTING
                                                        7))                 // FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE
                {
                    // read all file
                    TextControl.ReadString(ref _Text);

                    // get comment position if comment exist.
                    GetPositionOfComment();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return;
        }


        /// <summary>
        /// Loader a ini file and parser
        /// </summary>
        /// <param name="FileName">Loader a ini file and parser: if file path & name wrong, then include error exception</param>
        /// <param name="RandomSeed">Random code that encode ini file</param>
        public IniFileLoader(String FileName, uint RandomSeed)
        {
            _FileName = FileName;
            _Position = 0;
            _StartOfComment = 0;
            _EndOfComment = -1;                                             // no  comment

            try
            {
                using (IoFile TextControl = new IoFile(FileName,
                                                       0x80000000,          // GENERIC_READ
                                                       3,                   // OPEN_EXISTING
                                                       7))                  // FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE
                {
                    //randomize buffer
                    TextControl.ReadString(ref _Text);                      // read all ini files

                    UInt32 Length = (UInt32)_Text.Length;                   // File length

                    Mersenne mt = new Mersenne(RandomSeed);                 // Geterate Random code

                    // One random value is drawn for every byte that is not CR or LF. The sequence
                    // therefore lines up only when line breaks sit at the same positions as when
                    // the file was scrambled.
                    for (UInt64 i = 0; i < Length; i++)
                    {
                        char TempChar = Convert.ToChar(_Text[i]);
                        switch (TempChar)
                        {
                            // CR and LF are left untouched so line structure and CRLF comment ends
                            // survive.
                            case '\n':
                                continue;

                            case '\r':
                                continue;

                        }

                        // Only the low 4 bits are XORed, and the upper bits are kept. For example,
                        // 0x41 with random 0x37 gives 0x40 + ((0x41 ^ 0x37) & 0x0F) = 0x46. XOR
                        // with the same value undoes it.
                        _Text[i] = (byte)(unchecked((TempChar & 0xFFF0) + ( unchecked((TempChar ^ (mt.IRandom(0, 255))) & 0x0F) ) ));

                    }

                    // get comment position if comment exist.
                    GetPositionOfComment();
                }
            }
            catch (System.Exception)
            {
                throw;
            }

            return;

        }


        /// <summary>
        /// Destroy
        /// </summary>
        ~IniFileLoader()                             //Destroy
        {
            Dispose(false);
        }



        /// <summary>
        /// Read _Text file from _StartOfComment to end check what is comment and use _EndOfComment to store comment end position
        /// </summary>
        public void GetPositionOfComment()
        {

            // Every '/' starts a comment and must be followed by '*' or '/', otherwise this
            // throws. A lone '/' inside a value, such as in a path, is an error.
            string str = System.Text.Encoding.ASCII.GetString(_Text);

            // The search starts after the current comment, so each call moves the window to the
            // next comment.
            _StartOfComment = str.IndexOf ("/", _EndOfComment + 1, _Text.Length - _EndOfComment -1);

            if (_StartOfComment == -1)                                      // text didn't have comment       
            {
                _StartOfComment = _Text.Length;
                _EndOfComment = _Text.Length;

                return;
            }

            int CommentPos = _StartOfComment + 1;                           // get comment type position

            // A '/' as the last byte throws.
            if (CommentPos >= _Text.Length)
            { 
                throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + "'/'" + " on line = " +
                                    (CulculateErrorLinePosition("\n", CommentPos)).ToString() +
                                    ".");
            }

            char CommentType = Convert.ToChar(_Text[CommentPos]);           //check comment type
            switch(CommentType)
            {
                case '*':
                    _EndOfComment = System.Text.Encoding.ASCII.GetString(_Text).IndexOf ("*", CommentPos + 1, _Text.Length - CommentPos -1);
                    if (_EndOfComment != -1)                                // "*" found, the next byte must be "/"
                    {
                        _EndOfComment++;
                        if (_EndOfComment >= _Text.Length)
                        {
                            // A block whose '*' is the last byte is accepted as running to the end
                            // of the text.
                            break;                                          // there is no comment end.. I mean the file is end.. Sure.. there is no comment end.. no more no less
                        }
                        else
                        {
                            if (_Text[_EndOfComment] == '/')
                            {
                                break;                                      //*(first byte)/(Second byte)
                            }
                           


                            throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + "'/'" + " on line = " +
                                                (CulculateErrorLinePosition("\n", CommentPos)).ToString() +
                                                ".");
                        }

                    }
                    else
                    {
                        throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + "'*'" + " on line = " +
                                             (CulculateErrorLinePosition("\n", CommentPos)).ToString() +
                                             ".");
                    }

                case '/':
                    // A line comment ends on the CR of the next CRLF. A line ending in a bare LF
                    // runs on to the next CRLF or the end of the text.
                    _EndOfComment = System.Text.Encoding.ASCII.GetString(_Text).IndexOf("\r\n", CommentPos + 1, _Text.Length - CommentPos - 1);
                    if (_EndOfComment == -1)
                    {
                        _EndOfComment = _Text.Length;
                    }
                    
                    break;

                default:
                    throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + "'/'" + " on line = " +
                                         (CulculateErrorLinePosition("\n", CommentPos)).ToString() +
                                         ".");
            
            }

            return;
        }


        /// <summary>
        /// determine file '_Position' is out of the text range
        /// </summary>
        /// <returns></returns>
        public bool End()
        {
            return (_Position >= _Text.Length);
        }

        /// <summary>
        /// Get Section param from _Text by ',' or ':' or '='/ or by ']' for display 
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="EndToken"></param>
        public void GetSection(ref String Item, Char EndToken)
        {
            // Reads from the position up to EndToken, trimmed, skipping comments. For ']' it first
            // jumps past the next '['.
            Item = "";
            int Start = _Position;

            if (EndToken == ']')
            {
                Start = Find("[", Start);
                if (Start == -1)
                {
                    _Position = _Text.Length;
                    return;
                }

                _Position = Start =  Start + 1;
            }

            Start = FindFirstNotOf(" \t\r\n", Start);             //find data section

            if (Start == -1)                                     // if nothing found, return, set position to max, this means end of text
            {
                _Position = _Text.Length;
                return;
            }

            _Position = Start;                                      //set position to new "position/-1"

            // During key or value reads, a '[' marks the next section. Item stays empty and the
            // position stays on '[', so GetParameter stops and Load finds the section.
            if (_Text[Start] == Convert.ToByte('[') && EndToken != ']')
            {
                return;
            }



            Int32 EndOfSection = Array.IndexOf(_Text, Convert.ToByte(EndToken), Start);
            if (EndOfSection != -1)                             // search ends token are found
            {
                if (Start != EndOfSection)
                {
                    // When the token lies at or after the next comment, the search moves past
                    // comments until the token comes before one. The text before each comment is
                    // kept and joined to the text after it.
                    while (EndOfSection >= _StartOfComment)
                    {
                        Item += System.Text.Encoding.ASCII.GetString(_Text, Start, _StartOfComment - Start);
                        Start = _EndOfComment + 1;
                        if (EndOfSection <= _EndOfComment)
                        {
                            EndOfSection = Array.IndexOf(_Text, Convert.ToByte(EndToken), Start);
                            if (EndOfSection == -1)                         // there is no end token (',' or =, :) in the rest of text
                            {
                                throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + EndToken.ToString() + " on line = " + ( CulculateErrorLinePosition("\n", _Text.Length)).ToString() + ".");
                            }
                        }

                        GetPositionOfComment();

                    }

                    _Position = EndOfSection + 1;                           //set new position

                    // Trailing whitespace is trimmed here, and leading whitespace was skipped
                    // above. CR and LF inside the item are removed, so "a\r\nb;" gives "ab".
                    EndOfSection = Math.Max(FindLastNotOf(" \t\r\n", EndOfSection - 1), Start - 1);
                    Item = (Item + System.Text.Encoding.ASCII.GetString(_Text, Start, EndOfSection - Start + 1)).TrimEnd(' ', '\t'); // index of end token

                    Item = Item.Replace("\r", "");
                    Item = Item.Replace("\n", "");
                }
                else                                                    // error as if Item=""
                {
                    // A token right at the position gives an empty item. An empty key such as
                    // "=5;" ends this section's parameters.
                    _Position = EndOfSection + 1;
                }
            }
            else                                                        // error end of text
            {
                throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + EndToken.ToString() + " on line = " + (CulculateErrorLinePosition("\n", _Text.Length)).ToString() + ".");
            }

            return;
        }


        /// <summary>
        /// Get Parameter data in _Text by '=' and ';' <param name="Parameter">Result Dictionary</param>
        /// </summary>
        /// <param name="Parameter"></param>
        public void GetParameter (ref Dictionary<string, string> Parameter)

        {
            string Key = "";
            string Item = "";

            // The dictionary is cleared first, so only this section's pairs remain.
            Parameter.Clear();                                  // clear all Dictionary

            while (End () == false)                             // If not file end then Get Section
            {
                GetSection (ref Key, '=');

                if (Key == "")                                  // if string is empty, return
                {
                    return;
                }

                GetSection(ref Item, ';');

                try
                {
                    // If a key repeats, the first value is kept.
                    Parameter.Add(Key, Item);

                }
                catch(ArgumentException)
                {
                    // Do nothing
                }
                    
            }
        }

       
        /// <summary>
        /// Like Find_frist_not_of, but it skips comments and advances the comment window as it
        /// passes them.
        /// </summary>
        private int FindFirstNotOf(string Key, int start)          // May have comment
        {

            start = Find_frist_not_of(Key, start);

            while (start >= _StartOfComment)
            {
                if(start <= _EndOfComment)
                {
                    start = Find_frist_not_of(Key, _EndOfComment + 1);
                    if (start == -1)
                    {
                        return start;
                    }
                }

                GetPositionOfComment();
               
            } 

            return start; 
        }

        /// <summary>
        /// Returns the first index at or after start whose byte is not in Key, or -1. Comments are
        /// ignored here.
        /// </summary>
        private int Find_frist_not_of(string Key, int start)
        {
            int KeyLength = Key.Length;

            byte[] KeyAscii = System.Text.Encoding.ASCII.GetBytes(Key);

            Boolean IsNotkey = false;

            while (IsNotkey == false)                                       // all bit in text is equal to key, return -1
            {
                if (start >= _Text.Length)
                {
                    return -1;
                }

                for(int i = 0; i < KeyLength; i++)
                {
                    if (_Text[start] != KeyAscii[i])                       // if text is not equal to any bit in key, then break
                    {
                        IsNotkey = true;
                    }
                    else
                    {
                        IsNotkey = false;
                        break;
                    }
                }

                start++;                                                     // check next data.
            }

            return start - 1;                                                // return the value is not equal to key
        }

        /// <summary>
        /// Searches backward from end for the first byte not in Key, or returns -1.
        /// </summary>
        private int FindLastNotOf(string Key, int end)
        {
            int KeyLength = Key.Length;

            byte[] KeyAscii = System.Text.Encoding.ASCII.GetBytes(Key);

            Boolean BufferIsNotkey = false;

            while (BufferIsNotkey == false)                             // all text is equal to key
            {
                if (end < 0)                                            // if end is negtive return -1
                {
                    return -1;
                }

                for (int i = 0; i < KeyLength; i++)
                {
                    if (_Text[end] != KeyAscii[i])                       // if text is not equal to any bit in key, then break
                    {
                        BufferIsNotkey = true;
                    }
                    else
                    {
                        BufferIsNotkey = false;
                        break;
                    }
                }

                --end;                                                     // check next data.
            }

            return end + 1;                                                // return the value is not equal to key
        }

        /// <summary>
        /// Counts LF bytes before EndPosition, so an error on the first line reports 0.
        /// </summary>
        private int CulculateErrorLinePosition(string SearchKey, int EndPosition)
        {
            int Index = 0;
            int LineCount = 0;

            while (Index <= _Text.Length)
            {
                Index = System.Text.Encoding.ASCII.GetString(_Text).IndexOf(SearchKey, Index, EndPosition-Index);
                if (Index == -1)
                {
                    break;
                }
                LineCount++;
                Index = Index + 1;
            }

            return LineCount;
        }

        /// <summary>
        ///  find '' position in ini file comment
        /// </summary>
        /// <param name="SearchKey"></param>
        /// <param name="Index"></param>
        /// <returns></returns>
        public int Find(String SearchKey, int Index)
        {
            // Returns the next SearchKey outside comments, or -1.
            if (Index >= _Text.Length)          // out of range
            {
                return -1;
            }

            Index = System.Text.Encoding.ASCII.GetString(_Text).IndexOf (SearchKey, Index, _Text.Length - Index);
            if (Index != -1)
            { 
                while (Index >= _StartOfComment)        // Special ini comment... when  stise start acomment... return 
                {
                    if (Index <= _EndOfComment)         // if search comment, start = _EndOfComment + 1; override start value.
                    { 
                        Index = System.Text.Encoding.ASCII.GetString(_Text).IndexOf (SearchKey, this._EndOfComment + 1, this._Text.Length - this._EndOfComment - 1);
                    
                        if (Index == -1)
                        {
                            return Index;
                        }
                    }

                    GetPositionOfComment();
                }
            }

            return Index;
        }

        /// <summary>
        /// Get ini file all data and convert to string
        /// </summary>
        /// <returns></returns>
        public String GetAllData()
        {
            return System.Text.Encoding.ASCII.GetString(_Text);
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {

            // Holds no handle. The text stays in memory until the object is collected.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// deallocate managed resources
        /// </summary>
        /// <param name="Disposing"></param>
        protected virtual void Dispose(bool Disposing)
        {
            if (!this.Disposed)
            {
                this.Disposed = true;
            }
        }
    }
}
