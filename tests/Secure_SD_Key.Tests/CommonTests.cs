/*
 * Checks the Common helpers through their observable results: IoFile writes, reads, seeks and
 * fails on a real file, GeneralFunc splits and parses text, packs a MassBulkControl into bytes,
 * sets bits and reverses byte order. Each assertion pins down exact bytes or exact error messages,
 * so a change to a format or a message shows up here.
 */
using Common;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Secure_SD_Key.Tests
{
    public class IoFileTests
    {
        [Fact]
        public void WritesSeeksAndReadsAFile()
        {
            string Path = Ui.TempFile();
            // The using block disposes the IoFile, so the raw bytes checked after it are read once
            // the handle is released.
            using (IoFile File = new IoFile(Path, 0xC0000000, 2))      // GENERIC_READ | GENERIC_WRITE, CREATE_ALWAYS
            {
                // CREATE_ALWAYS leaves the file empty, so it has no byte order mark yet.
                Assert.False(File.IsUTF16());
                File.WriteByteOrderMarkOfLittleEndian();
                byte[] Text = System.Text.Encoding.Unicode.GetBytes("SD!");
                File.Write(ref Text, (uint)Text.Length);
                // The BOM is 2 bytes and "SD!" in UTF-16 is 3 × 2 = 6 bytes, for 8 in all.
                Assert.Equal(8ul, File.GetSize());
                Assert.True(File.IsUTF16());

                byte[] Value = new byte[0];
                File.ReadString(ref Value);
                // ASCII decoding yields exactly "SD!" only if Value now holds the three single
                // bytes S, D and !, so ReadString replaced the empty array with one byte per
                // character.
                Assert.Equal("SD!", System.Text.Encoding.ASCII.GetString(Value));

                // From the end of the 8-byte file, -2 lands on offset 6, the two bytes of '!'.
                File.Seek(-2, 2);                                       // FILE_END
                byte[] Last = new byte[2];
                File.Read(ref Last, 2);
                Assert.Equal(new byte[] { (byte)'!', 0 }, Last);
                // This Read starts at the end of the file, and a read that cannot be filled throws
                // instead of returning a short count.
                Assert.StartsWith("[Error] : Cannot read file", Assert.ThrowsAny<Exception>(() => File.Read(ref Last, 2)).Message);
            }
            Assert.Equal(new byte[] { 0xFF, 0xFE, (byte)'S', 0, (byte)'D', 0, (byte)'!', 0 }, System.IO.File.ReadAllBytes(Path));
        }

        [Fact]
        public void OpeningAMissingFileThrows()
        {
            string Path = Ui.TempFile();
            // The message contains the path followed by a period.
            Assert.Equal("[Error] : Can't open file " + Path + ".", Assert.ThrowsAny<Exception>(() => new IoFile(Path)).Message);
        }
    }

    public class GeneralFuncTests
    {
        [Fact]
        public void SplitsText()
        {
            List<string> Words = new List<string>();
            // Any character in the delimiter string splits, and runs of delimiters at either end
            // or in the middle add no empty entries.
            GeneralFunc.SplitString("  SD  card\treader ", " \t", ref Words);
            Assert.Equal(new[] { "SD", "card", "reader" }, Words);
            Assert.Equal(2, GeneralFunc.Find_first_not_of("  SD", " ", 0));
            Assert.Equal(-1, GeneralFunc.Find_first_not_of("   ", " ", 0));
            // The search goes backward from index 3, past the two spaces, to 'B' at index 1.
            Assert.Equal(1, GeneralFunc.Find_last_not_of("AB  ", " ", 3));
        }

        [Fact]
        public void TurnsHexTextIntoNumbersAndBytes()
        {
            // Tokens are separated by spaces or line breaks, hex digits of either case are
            // accepted, and "1000" becomes 4096.
            Assert.Equal(new[] { "10", "255", "4096" }, GeneralFunc.HexStringToDecString(" 0A ff\r\n1000\r\n"));
            Assert.Equal(new[] { "171" }, GeneralFunc.HexStringToDecString("AB"));
            Assert.Equal(new byte[] { 0x01, 0xFF, 0x7E }, GeneralFunc.HexStringToByteArray("01 FF 7E "));
            // "1FF" does not fit in a byte, so the conversion throws this exact message.
            Assert.Equal("[Error] HexStringToByteArray().", Assert.ThrowsAny<Exception>(() => GeneralFunc.HexStringToByteArray("01 1FF")).Message);
            Assert.ThrowsAny<Exception>(() => GeneralFunc.HexStringToDecString("0x GG"));
        }

        [Fact]
        public void PacksAMassBulkControlInto55Bytes()
        {
            UsbMassStorageDevice.MassBulkControl Control = new UsbMassStorageDevice.MassBulkControl();
            Control.CBW.Signature = 0x43425355;
            Control.CBW.DataTransferLength = 8;
            Control.CBW.Flags = UsbMassStorageDevice.BULK_IN;
            Control.CBW.CommandBlockLength = 10;
            Control.CBW.CommandBlock_16 = new byte[16];
            Control.CBW.CommandBlock_16[0] = 0x25;
            Control.WaitTime.QuadPart = 0x0102030405060708;

            byte[] Bytes = GeneralFunc.StructToBytes(Control);

            // The total is 55 bytes, and WaitTime sits at offset 31, which is not 8-aligned, so
            // the fields are packed with no padding.
            Assert.Equal(55, Bytes.Length);
            // The signature is stored low byte first.
            Assert.Equal(new byte[] { 0x55, 0x53, 0x42, 0x43 }, new ArraySegment<byte>(Bytes, 0, 4));
            Assert.Equal(0x80, Bytes[12]);
            Assert.Equal(10, Bytes[14]);
            Assert.Equal(0x25, Bytes[15]);
            // WaitTime.QuadPart fills offsets 31 to 38 low byte first, so 0x08 is at 31 and 0x01
            // at 38.
            Assert.Equal(0x08, Bytes[31]);
            Assert.Equal(0x01, Bytes[38]);
        }

        [Fact]
        public void SetsAndClearsBits()
        {
            byte[] Bits = new byte[2];
            GeneralFunc.ArraySet(Bits, 1, true);
            GeneralFunc.ArraySet(Bits, 9, true);
            // Bit index n goes to bit n % 8 of byte n / 8, so index 1 and index 9 each set 0x02 in
            // their own byte.
            Assert.Equal(new byte[] { 0x02, 0x02 }, Bits);
            GeneralFunc.ArraySet(Bits, 1, false);
            GeneralFunc.ArraySet(Bits, 16, true);
            // Index 16 lies past the two bytes and changes nothing, without throwing.
            Assert.Equal(new byte[] { 0x00, 0x02 }, Bits);
        }

        [Fact]
        public void ReversesByteOrder()
        {
            Assert.Equal(0x44332211u, GeneralFunc.ReverseValue<uint, uint>(0x11223344));
            // The bytes 00 3F FF FF read little-endian are 0xFFFF3F00, and reversing them gives
            // the big-endian reading 0x003FFFFF.
            Assert.Equal(0x003FFFFFu, GeneralFunc.ReverseValue<uint, uint>(BitConverter.ToUInt32(new byte[] { 0x00, 0x3F, 0xFF, 0xFF }, 0)));
        }
    }
}
