/*
 * Drives the main window through its drive scan, drive menu and card password calls, with each
 * test describing its drives in a DriveFolder before the window opens. OpenMainWindow shows the
 * form and pumps messages until the drive button is enabled again. ChooseDrive opens the menu and
 * raises its item click. The assertions then read button texts, Disabled flags, drive files and
 * the strings the password methods return. All waits go through Ui.PumpUntil on the test thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Secure_SD_Key.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Opens the main window, which lists the drives on load, and waits for the scan to end.
        /// </summary>
        private static Form1 OpenMainWindow()
        {
            Form1 Window = new Form1();
            Window.Show();
            // PumpUntil fails the test if the button is still disabled after ten seconds.
            Ui.PumpUntil(() => !Window.Btn_Drive.Disabled);
            return Window;
        }

        /// <summary>
        /// Presses the drive button, which lists the drives again and opens their menu, and
        /// chooses the item at Index.
        /// </summary>
        private static void ChooseDrive(Form1 Window, int Index)
        {
            Window.Btn_Drive.PerformClick();
            // The menu shows only after the new listing, so waiting for Visible also waits for it.
            Ui.PumpUntil(() => Window.ContextMenuStrip_Drive.Visible);
            // Mono's PerformClick raises only the item's own Click, so the menu's ItemClicked is
            // raised as a mouse click raises it.
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Window.ContextMenuStrip_Drive, new object[] { new ToolStripItemClickedEventArgs(Window.ContextMenuStrip_Drive.Items[Index]) });
        }

        [Fact]
        public void ListsTheRemovableCardsAndChoosesOne()
        {
            using (DriveFolder Drives = new DriveFolder())
            {
                // Only removable drives that are ready become menu items; C: is fixed and left
                // out.
                Drives.Add('C', "fixed", true, "NTFS", 256060514304, 120394612736);
                Drives.Add('E', "removable", true, "FAT32", 15923150848, 15898181632, "SDCARD");
                Drives.Add('F', "removable", false, "", 0, 0);
                Drives.Add('G', "removable", true, "", 7948206080, 0);
                using (Form1 Window = OpenMainWindow())
                {
                    ToolStripItemCollection Items = Window.ContextMenuStrip_Drive.Items;
                    // The empty slot F: is left out, G: has no file system and is sized by READ CAPACITY.
                    Assert.Equal(new[] { "E:  15185 MB [FAT32] ", "G:  7580 MB  [No FS] " }, Items.Cast<ToolStripItem>().Select(Item => Item.Text));
                    // Item names are positions in the menu, not drive letters, so G: is "1".
                    Assert.Equal(new[] { "0", "1" }, Items.Cast<ToolStripItem>().Select(Item => Item.Name));
                    Assert.Equal("Select a drive", Window.Btn_Drive.Text);
                    Assert.True(Window.Btn_SetPassword.Disabled);

                    ChooseDrive(Window, 1);

                    Assert.Equal("G:  7580 MB  [No FS] ", Window.Btn_Drive.Text);
                    // 7948206080 / 1073741824 is 7.402, shown as 7.40 GB; zero free space is shown
                    // in bytes.
                    Assert.Equal("Total: 7.40 GB    Free: 0 Bytes", Window.Label_Space.Text);
                    Assert.False(Window.Btn_SetPassword.Disabled);
                    Assert.False(Window.Btn_RemovePassword.Disabled);
                    Assert.False(Window.Btn_Status.Disabled);
                }
            }
        }

        [Fact]
        public void SaysSoWhenNoRemovableDriveIsFound()
        {
            using (DriveFolder Drives = new DriveFolder())
            {
                Drives.Add('C', "fixed", true, "NTFS", 256060514304, 120394612736);
                using (Form1 Window = OpenMainWindow())
                {
                    Assert.Empty(Window.ContextMenuStrip_Drive.Items);
                    // With no removable drive the menu is empty and the button text says so.
                    Assert.Equal("No removable drive found", Window.Btn_Drive.Text);
                    Assert.True(Window.Btn_Status.Disabled);
                }
            }
        }

        [Fact]
        public void ClosingDuringTheScanEndsIt()
        {
            using (DriveFolder Drives = new DriveFolder())
            {
                // Twenty-three ready drives, D: to Z:, give the scan enough work that Close comes
                // while it runs.
                for (char Letter = 'D'; Letter <= 'Z'; Letter++)
                    Drives.Add(Letter, "removable", true, "FAT32", 1073741824, 1073741824);
                Form1 Window = new Form1();
                Window.Show();
                Window.Close();
                // The test passes only if the window is disposed and no form stays open within the
                // ten-second limit.
                Ui.PumpUntil(() => Window.IsDisposed && Application.OpenForms.Count == 0);
            }
        }

        [Fact]
        public void SetsShowsAndClearsThePasswordOfTheChosenCard()
        {
            using (DriveFolder Drives = new DriveFolder())
            {
                Drives.Add('E', "removable", true, "FAT32", 15923150848, 15898181632, "SDCARD");
                using (Form1 Window = OpenMainWindow())
                {
                    ChooseDrive(Window, 0);
                    Assert.Equal("Normal Status, No password exist", Window.GetCardStatus());

                    Assert.Equal("Password set successfully", Window.SetCardPassword("secret"));
                    // The password is recorded in E's drive file, which Read returns whole.
                    Assert.Contains("password=secret\n", Drives.Read('E'));
                    Assert.Equal("Password exist, the card is locked", Window.GetCardStatus());

                    // As an SD card does, a card holding a password refuses a new one.
                    Assert.StartsWith("[Error] : The card refused the password command", Window.SetCardPassword("other"));
                    // The refused second password leaves the stored one unchanged.
                    Assert.Contains("password=secret\n", Drives.Read('E'));

                    // ClearCardPassword takes no password yet clears the one set above.
                    Assert.Equal("Password removed successfully", Window.ClearCardPassword());
                    Assert.Equal("Normal Status, No password exist", Window.GetCardStatus());
                }
            }
        }

        [Fact]
        public void ACardTakenOutAnswersNotReady()
        {
            using (DriveFolder Drives = new DriveFolder())
            {
                Drives.Add('E', "removable", true, "FAT32", 15923150848, 15898181632, "SDCARD");
                using (Form1 Window = OpenMainWindow())
                {
                    ChooseDrive(Window, 0);
                    // Rewriting E's file with ready=0 takes the card away while the window still
                    // has it chosen.
                    Drives.Add('E', "removable", false, "", 0, 0);
                    Assert.Equal("[Error] : The card refused the password command (error 21).", Window.GetCardStatus());
                }
            }
        }
    }
}
