using System;
using System.Collections.Generic;
using System.Text;

namespace Common
{
    public class IniFileLoader : IDisposable
    {
        private string _FileName = "";
        private int    _Position = 0;
        private int    _StartOfComment = 0;
        private int    _EndOfComment = -1;

        private byte[] _Text = new byte[1];
        private bool   Disposed = false;

        //---------------------
        //  外部インターフェース
        //---------------------

        public IniFileLoader(string FileName)
        {
            _FileName = FileName;
            _Position = 0;
            _StartOfComment = 0;
            _EndOfComment = -1;

            try
            {
                using(IoFile file = new IoFile(FileName, 0x80000000 /* GENERIC_READ */, 3 /* OPEN_EXISTING */, 0x00000007 /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */))
                {
                    file.ReadString(ref _Text);
                    GetPositionOfComment();
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        public IniFileLoader(string FileName, uint RandomSeed)  // Encrypted file loader
        {
            _FileName = FileName;
            _Position = 0;
            _StartOfComment = 0;
            _EndOfComment = -1;

            try
            {
                using(IoFile file = new IoFile(FileName, 0x80000000 /* GENERIC_READ */, 3 /* OPEN_EXISTING */, 0x00000007 /* FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE */))
                {
                    file.ReadString(ref _Text);

                    //-----------------
                    //  Decrypt
                    //-----------------

                    uint TextLenght = (uint)_Text.Length;
                    Mersenne MT = new Mersenne(RandomSeed);

                    // Each byte keeps its high nibble and has its low nibble XORed with the
                    // generator, so the same seed reverses the same change. CR and LF are skipped
                    // and do not advance the generator, which keeps line breaks intact and keeps
                    // the stream aligned.
                    for(int i = 0; i < TextLenght; i++)
                    {
                        char text = Convert.ToChar(_Text[i]);
                        if(text == '\n' || text == '\r') continue;
                        else _Text[i] = (byte)( (text & (0xf0)) + ((text ^ MT.IRandom(0, 0xff)) & 0x0f) );
                    }

                    GetPositionOfComment();
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        ~IniFileLoader()
        {
            Dispose(false);
        }


        public void GetPositionOfComment()
        {
            // Looks for the next '/' after the current comment. When there is none, the comment
            // span is set to the text length, so every position counts as lying before a comment.
            _StartOfComment = ASCIIEncoding.ASCII.GetString(_Text).IndexOf("/", _EndOfComment + 1, _Text.Length - _EndOfComment - 1);
            if(_StartOfComment == -1)
            {
                _StartOfComment = _Text.Length;
                _EndOfComment   = _Text.Length;
            }
            else
            {
                int i = _StartOfComment + 1;

                if(i >= _Text.Length)
                    throw new Exception("[Ini File Error] " + _FileName + "\n : Missing '/' on line = " + CulculateErrorLinePosition("\n", i) + ".");

                switch(Convert.ToChar(_Text[i]))        // If : It's the comment line.
                {
                    case '/' :
                        // A // comment runs up to the CRLF, and that CRLF counts as part of the
                        // comment span.
                        _EndOfComment = System.Text.ASCIIEncoding.ASCII.GetString(_Text).IndexOf("\r\n", i + 1, _Text.Length - i - 1);
                        if(_EndOfComment == -1)
                            _EndOfComment = _Text.Length;
                        break;

                    case '*' :
                        // Only the first '*' after the opening is checked, and it must be followed
                        // directly by '/'. If the '*' is the last byte, the comment ends there
                        // without any error.
                        _EndOfComment = System.Text.ASCIIEncoding.ASCII.GetString(_Text).IndexOf("*", i + 1, _Text.Length - i - 1);  // substruct 1 for index of "_Text.Length - i - 1;
                        if(_EndOfComment != -1)
                        {
                            ++_EndOfComment;
                            if(_EndOfComment < _Text.Length)
                            {
                                if(_Text[_EndOfComment] == (int)'/')
                                    break;
                                throw new Exception("[Ini File Error] " + _FileName + "\n : Missing '/' on line = " + CulculateErrorLinePosition("\n", i) + ".");
                            }
                        }
                        else
                            throw new Exception("[Ini File Error] " + _FileName + "\n : Missing '*' on line = " + CulculateErrorLinePosition("\n", i) + ".");
                        break;

                    default:
                        // A lone '/' outside a comment is treated as an error.
                        throw new Exception("[Ini File Error] " + _FileName + "\n : Missing '/' on line = " + CulculateErrorLinePosition("\n", i) + ".");
                }
            }
        }

        public bool End()                                   // 読み込み座標が最後かどうか
        {
            if(_Position >= _Text.Length) return true;
            return false;
        }

        //-------------------------------
        //  セクションとパラメータ切り出し
        //-------------------------------

        public void GetSection(ref string Item, char EndToken)
        {
            Item = "";                                      // 読み込み行のクリア。

            int start = _Position;

            if(EndToken == ']')
            {
                // For section headers the scan first jumps past the next '[' outside comments.
                // When there is none, the position moves to the end of the text.
                start = this.Find("[", start);
                if(start == -1)
                {
                    _Position = _Text.Length;
                    return;
                }

                _Position = start = start + 1;
            }

            start = FindFirstNotOf(" \t\r\n", start);       // Blank clear;
            if(start == -1)
            {
                _Position = _Text.Length;
            }
            else
            {
                _Position = start;

                // A '[' reached while looking for a key means the next section has started, so
                // Item stays empty, which ends GetParameter.
                if(_Text[start] == System.Convert.ToByte('[') && EndToken != ']') return;       // Avoid the reading section name proccess.

                // This search ignores comments; the loop below moves start past any comment that
                // lies before end.
                int end = Array.IndexOf<byte>(_Text, Convert.ToByte(EndToken), start);

                if(end != -1)
                {
                    if(start != end)                        // It's not empty key
                    {
                        // end can reach or pass the comment start only when a comment lies before
                        // the token, or when no comment is left; in the second case the comment
                        // start equals the text length.
                        while(end >= _StartOfComment)       // Yet there is a comment before EndToken.
                        {
                            Item = BitConverter.ToString(_Text, start, _StartOfComment - start);   // Cut the part before the comment
                            start = _EndOfComment + 1;
                            if(end <= _EndOfComment)        // When EndPosition is in the Comment Area after search.
                            {
                                end = Array.IndexOf(_Text, EndToken, start);
                                if(end == -1)
                                {
                                    throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + EndToken + " on line = " + CulculateErrorLinePosition("\n", _Text.Length) + ".");
                                }
                            }
                            GetPositionOfComment();
                        }

                        //------------------------
                        // 目的文字列の切り出し
                        //------------------------

                        _Position = end + 1;
                        // Trailing blanks before the token are trimmed. For example, in "[ab ]"
                        // end moves back to the 'b'.
                        end = FindLastNotOf(" \t\r\n", end - 1);         // Delete blank behind "]".

                        Item = Encoding.ASCII.GetString(_Text, start, end - start + 1);             // + 1 is for 0 oriented,

                        Item = Item.Replace("\r", "");
                        Item = Item.Replace("\n", "");                              // Correspond to "]\r\n"
                    }
                    else
                    {
                        // An empty item such as "=" or ";" only moves the position past its token,
                        // so the caller gets "".
                        _Position = end + 1;            // Position is updated. Avoiding to cut "=" as empty value.
                    }
                }
                else
                {
                    throw new Exception("[Ini File Error] " + _FileName + "\n : Missing " + EndToken + " on line = " + CulculateErrorLinePosition("\n", _Text.Length) + ".");
                }
            }
        }

        public void GetParameter(ref Dictionary<string, string> Parameter)
        {
            string key, value;
            key   = "";
            value = "";

            Parameter.Clear();

            while(End() == false)
            {
                // An empty key ends the parameter list of the current section. A duplicate key
                // keeps its first value.
                GetSection(ref key, '=');

                if(key != "")
                {
                    GetSection(ref value, ';');
                    try
                    {
                        Parameter.Add(key, value);
                    }
                    catch(ArgumentException)
                    {
                        continue;
                    }
                }
                else
                {
                    return;             // Line end
                }
            }
        }

        //-------------------
        //  String 系
        //-------------------

        private int FindFirstNotOf(string Key, int start)                       //　非コメントで _Position より下層で　Key が出る場所を返す。
        {
            start = Find_frist_not_of(Key, start);

            // Matches that fall inside a comment are moved past it and the comment span is
            // advanced, repeating until the match lies before the next comment.
            while(start >= _StartOfComment)                                     //　EndOfCommentが_Text内で見つからないと -1;
            {                                                               //  | ここにif(StartOfComment == -1) を入れてはいけない。
                if(start <= _EndOfComment)                                  //  | _Text.Length;採用時はstart < _StartOfComment + 7になるからだ。
                {
                    start = Find_frist_not_of(Key, _EndOfComment + 1);
                    if(start == -1) return start;                           // コメントは見つかったけど、それより下層に文字がない場合。
                }
                GetPositionOfComment();
            }
            return start;
        }

        /// <summary>
        /// Returns the first index at or after start whose byte is not in Key, or -1 when none
        /// remains.
        /// </summary>
        private int Find_frist_not_of(string Key, int start) // コメントの配慮なし
        {
            int KeyLength = Key.Length;
            byte[] Key_ary;
            Key_ary = ASCIIEncoding.ASCII.GetBytes(Key);
            bool Recheck = false;

            while(Recheck == false)
            {
                if(start >= _Text.Length) return -1;

                for(int j = 0; j < KeyLength; j++)
                {
                    if(_Text[start] != Key_ary[j])
                    {
                        Recheck = true;
                    }
                    else
                    {
                        Recheck = false;
                        break;
                    }
                }

                start++;
            }

            return start - 1;
        }

        /// <summary>
        /// Returns the last index at or before end whose byte is not in Key, or -1 when none
        /// remains.
        /// </summary>
        private int FindLastNotOf(string Key, int end) // コメントの配慮なし
        {
            int KeyLength = Key.Length;
            byte[] Key_ary;
            Key_ary = ASCIIEncoding.ASCII.GetBytes(Key);
            bool Recheck = false;

            while(Recheck == false)
            {
                if(end < 0) return -1;

                for(int j = 0; j < KeyLength; j++)
                {
                    if(_Text[end] != Key_ary[j])
                    {
                        Recheck = true;
                    }
                    else
                    {
                        Recheck = false;
                        break;
                    }
                }

                end--;
            }

            return end + 1;
        }

        private int CulculateErrorLinePosition(string SearchKey, int EndPosition)
        {
            int position;
            position = 0;   //初期行

            int line;
            line = 0;

            while(position <= _Text.Length)
            {
                int temp;
                // Counts the '\n' characters before EndPosition, which gives a 0-based line
                // number.
                temp = Encoding.ASCII.GetString(_Text).IndexOf(SearchKey, position, EndPosition - position);   // temp が EndPosition より上にある場合のみラインをカウントする。

                if(temp == -1)
                {
                    break;
                }
                line++;
                position = temp + 1;  //"\n"の次
            }

            return line;
        }

        //-------------------------
        //  Get, Read関連
        //-------------------------

        public int Find(string SearchKey, int Index)                                        //　コメントを配慮して、検索。
        {
            if(Index >= _Text.Length) return -1;
            Index = Encoding.ASCII.GetString(_Text).IndexOf(SearchKey, Index, _Text.Length - Index);
            if(Index != -1)
            {
                while(Index >= _StartOfComment)
                {                                                               //  | ここにif(StartOfComment == -1) を入れてはいけない。
                    if(Index <= _EndOfComment)                                  //  | _Text.Length;採用時はStartOfComment < Index + 7になるからだ。
                    {
                        Index = Encoding.ASCII.GetString(_Text).IndexOf(SearchKey, _EndOfComment + 1, _Text.Length - _EndOfComment -1);
                        if(Index == -1) return Index;
                    }
                    GetPositionOfComment();
                }
            }
            return Index;
        }

        public string GetAllData()
        {
            return Encoding.ASCII.GetString(_Text);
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
