using Common;
using Reader;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WinForm;

namespace Secure_SD_Key
{
    /// <summary>
    /// Main window: lists the removable drives in a menu under the drive button, and sets, removes
    /// or shows the password of the card in the chosen drive.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Filled by GeneralReaderDetectThread index for index with the menu items.
        /// </summary>
        private List<string> _EnumedDrives = new List<string>();
        private List<DiskInfo> _DiskInfoList = new List<DiskInfo>();
        private CancellationTokenSource _TaskStop = new CancellationTokenSource();
        /// <summary>
        /// Index of the chosen drive in the two lists, -1 while none is chosen.
        /// </summary>
        private int _DriveIndex = -1;

        private int Current_X;
        private int Current_Y;
        private bool WndMove = false;

        public Form1()
        {
            InitializeComponent();
            SetCardActions(false);
        }

        private async void Form1_Load(object sender, EventArgs e)
        {
            await DetectDrives(false);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The scan stops after the drive it is on; nothing waits for it.
            _TaskStop.Cancel();
            PanelProgressBar_Detect.StopAnimation();
        }

        #region Drives
        /// <summary>
        /// Lists the removable drives into ContextMenuStrip_Drive off the UI thread, and shows the
        /// menu afterwards when ShowMenu is set.
        /// </summary>
        private async Task DetectDrives(bool ShowMenu)
        {
            Btn_Drive.Disabled = true;
            Btn_Drive.Text = "Detecting drives...";
            SelectDrive(-1);
            // Items are named by their index in this run, so the menu must start empty.
            ContextMenuStrip_Drive.Items.Clear();
            PanelProgressBar_Detect.RunAnimation();

            GeneralReaderDetectThread Detect = new GeneralReaderDetectThread(this, ContextMenuStrip_Drive, ref _EnumedDrives,
                                                                             ref _DiskInfoList, ConstDefine.DRIVE_REMOVABLE, _TaskStop.Token);
            try
            {
                await Task.Run(() => Detect.Excute());
            }
            catch (Exception ex) when (!_TaskStop.IsCancellationRequested)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // A form closed during the scan is left as it is.
            if (_TaskStop.IsCancellationRequested)
                return;

            PanelProgressBar_Detect.StopAnimation();
            Btn_Drive.Disabled = false;
            Btn_Drive.Text = (_EnumedDrives.Count == 0) ? "No removable drive found" : "Select a drive";
            if (ShowMenu && _EnumedDrives.Count > 0)
                ContextMenuStrip_Drive.Show(Btn_Drive, 0, Btn_Drive.Height);
        }

        /// <summary>
        /// Shows the drive at Index of the lists as the chosen one; -1 chooses none.
        /// </summary>
        private void SelectDrive(int Index)
        {
            _DriveIndex = Index;
            if (Index < 0)
            {
                Label_Space.Text = "";
            }
            else
            {
                DiskInfo Info = _DiskInfoList[Index];
                Btn_Drive.Text = ContextMenuStrip_Drive.Items[Index].Text;
                Label_Space.Text = "Total: " + Info.GetDriveSpaceString(Info.TotalBytes) + "    Free: " + Info.GetDriveSpaceString(Info.TotalFreeBytes);
            }
            SetCardActions(Index >= 0);
        }

        private async void Btn_Drive_Click(object sender, EventArgs e)
        {
            await DetectDrives(true);
        }

        private void ContextMenuStrip_Drive_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each item's Name is its index into _EnumedDrives and _DiskInfoList.
            SelectDrive(int.Parse(e.ClickedItem.Name));
        }
        #endregion Drives

        #region Password
        private void SetCardActions(bool Enable)
        {
            Btn_SetPassword.Disabled = !Enable;
            Btn_RemovePassword.Disabled = !Enable;
            Btn_Status.Disabled = !Enable;
        }

        private void Btn_SetPassword_Click(object sender, EventArgs e)
        {
            using (SetPassword Dialog = new SetPassword())
            {
                ShowOver(Dialog);
                if (Dialog.Result)
                    ShowStatus(SetCardPassword(Dialog.Password));
            }
        }

        private void Btn_RemovePassword_Click(object sender, EventArgs e)
        {
            using (CleanPassword Dialog = new CleanPassword())
            {
                ShowOver(Dialog);
                if (Dialog.Result)
                    ShowStatus(ClearCardPassword());
            }
        }

        private void Btn_Status_Click(object sender, EventArgs e)
        {
            ShowStatus(GetCardStatus());
        }

        internal string SetCardPassword(string Password)
        {
            return RunCardCommand(Drive => { Drive.SetPassword(Password); return "Password set successfully"; });
        }

        internal string ClearCardPassword()
        {
            return RunCardCommand(Drive => { Drive.ClearPassword(); return "Password removed successfully"; });
        }

        internal string GetCardStatus()
        {
            return RunCardCommand(Drive => Drive.HasPassword() ? "Password exist, the card is locked" : "Normal Status, No password exist");
        }

        /// <summary>
        /// Opens the chosen drive, runs Command on it and returns its message, or the exception's
        /// message when it fails.
        /// </summary>
        private string RunCardCommand(Func<UsbDrive, string> Command)
        {
            try
            {
                using (UsbDrive Drive = new UsbDrive(@"\\.\" + _EnumedDrives[_DriveIndex]))
                {
                    return Command(Drive);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Shows a dialog centred over the main window.
        /// </summary>
        private void ShowOver(Form Dialog)
        {
            Dialog.Location = new Point(Left + (Width - Dialog.Width) / 2, Top + (Height - Dialog.Height) / 2);
            Dialog.ShowDialog(this);
        }

        private void ShowStatus(string Message)
        {
            using (StatusMsg Status = new StatusMsg(Message))
            {
                ShowOver(Status);
            }
        }
        #endregion Password

        #region Moving code
        private void Panel_Move_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Current_X = e.X;
                Current_Y = e.Y;
                WndMove = true;
            }
        }

        private void Panel_Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (WndMove == true)
            {
                this.Location = new Point(this.Left + e.X - Current_X, this.Top + e.Y - Current_Y);
            }
        }

        private void Panel_Move_MouseUp(object sender, MouseEventArgs e)
        {
            WndMove = false;
        }
        #endregion Moving code

        private void PictureBox_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PictureBox_Minimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }
    }
}
