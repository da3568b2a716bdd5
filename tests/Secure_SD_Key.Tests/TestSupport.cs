/*
 * Shared helpers for the window and ini tests. DriveFolder writes one key=value file per drive
 * letter into a fresh temp folder and publishes that folder through the KERNEL32_DRIVES variable.
 * Ui pumps the message loop, finds controls and names temp files. A DriveFolder has to exist
 * before the window lists drives and be disposed after it closes, because disposing clears the
 * variable and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Secure_SD_Key.Tests
{
    /// <summary>
    /// A folder of drive descriptions for the kernel32 stand-in, named in KERNEL32_DRIVES while
    /// the test runs.
    /// </summary>
    sealed class DriveFolder : IDisposable
    {
        /// <summary>
        /// The GUID makes each folder unique, so one run never reads another's drives.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "drives-" + Guid.NewGuid().ToString("N"));

        public DriveFolder()
        {
            Directory.CreateDirectory(Folder);
            // The variable is process-wide, so a second DriveFolder would replace the name and the
            // first one's Dispose would clear it for both.
            Environment.SetEnvironmentVariable("KERNEL32_DRIVES", Folder);
        }

        /// <summary>
        /// Adding a letter again overwrites its file, which changes a drive's state mid-test; every
        /// file starts with an empty password entry.
        /// </summary>
        public void Add(char Letter, string Type, bool Ready, string FileSystem, ulong Total, ulong Free, string Label = "")
        {
            File.WriteAllText(Path.Combine(Folder, Letter + ".txt"), "type=" + Type + "\nready=" + (Ready ? 1 : 0) + "\nlabel=" + Label +
                              "\nfs=" + FileSystem + "\nserial=1234ABCD\nreadonly=0\ntotal=" + Total + "\nfree=" + Free + "\npassword=\n");
        }

        public string Read(char Letter)
        {
            return File.ReadAllText(Path.Combine(Folder, Letter + ".txt"));
        }

        public void Dispose()
        {
            // The variable is cleared before the folder is deleted, so it never names a folder
            // that is gone.
            Environment.SetEnvironmentVariable("KERNEL32_DRIVES", null);
            Directory.Delete(Folder, true);
        }
    }

    static class Ui
    {
        /// <summary>
        /// Runs the message loop of this thread until Done holds, for ten seconds at most, or
        /// for For milliseconds when given.
        /// </summary>
        public static void PumpUntil(Func<bool> Done, int For = 0)
        {
            Stopwatch Watch = Stopwatch.StartNew();
            // Done is checked before any pumping, so a condition that already holds returns at
            // once.
            while (!Done())
            {
                // A given For ends the wait quietly without failing. For example, For=500 returns
                // after about half a second, but a For above 10000 fails at the ten-second check
                // first.
                if (For > 0 && Watch.ElapsedMilliseconds >= For)
                    return;
                Assert.True(Watch.ElapsedMilliseconds < 10000, "timed out");
                // DoEvents runs this thread's queued messages and callbacks; the sleep keeps the
                // loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control Parent, string Name) where T : Control
        {
            // Controls.Find searches all descendants; the first match is taken, and an empty
            // result throws.
            return (T)Parent.Controls.Find(Name, true)[0];
        }

        public static string TempFile()
        {
            // Only a name is made and no file is created, so a path that is never written stays
            // missing.
            return Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N") + ".ini");
        }
    }
}
