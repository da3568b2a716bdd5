using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace WinForm
{
    public partial class CleanPassword : Form
    {
        int Current_X = 0;
        int Current_Y = 0;
        bool WndMove = false;
        /// <summary>
        /// Stays false unless OK closed the dialog; the close box and Cancel both leave it false.
        /// </summary>
        public bool Result { get; private set; } = false;

        public CleanPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form has no border, so Panel_Move serves as the drag area. The grab point is kept in
        /// panel coordinates.
        /// </summary>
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
            // Shift by the cursor's move from the grab point: grabbed at (10, 5) and now at (30,
            // 8), the window moves 20 right and 3 down.
            if (WndMove) Location = new Point(Left + e.X - Current_X, Top + e.Y - Current_Y);
        }

        private void Panel_Move_MouseUp(object sender, MouseEventArgs e)
        {
            WndMove = false;
        }

        private void PictureBox_Close_Click(object sender, EventArgs e)
        {
            this.Result = false;
            Close();
        }

        private void PictureBox_Close_MouseDown(object sender, MouseEventArgs e)
        {
            TouchEffect(sender, Color.FromArgb(160, 255, 255, 255));
        }

        private void PictureBox_Close_MouseEnter(object sender, EventArgs e)
        {
            TouchEffect(sender, Color.FromArgb(100, 250, 250, 250));
        }

        private void PictureBox_Close_MouseLeave(object sender, EventArgs e)
        {
            PictureBox_Close.BackgroundImage = Secure_SD_Key.Properties.Resources.Group_238;
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            this.Result = false;
            Close();
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            this.Result = true;
            Close();
        }

        /// <summary>
        /// Drawn with CreateGraphics, so the overlay is not kept across repaints. MouseLeave resets
        /// the background image to clear it.
        /// </summary>
        private void TouchEffect(object sender, Color color)
        {
            PictureBox PB = (PictureBox)sender;
            // A rounded rectangle with 18 px corners, starting one pixel outside the top-left
            // corner.
            RectangleF Rec = new RectangleF(-1, -1, PB.Width + 1, PB.Height + 1);
            using (Graphics GH = PB.CreateGraphics())
            {
                GH.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath GP = new GraphicsPath())
                {
                    float r = 18;
                    GP.AddArc(Rec.X, Rec.Y, r * 2, r * 2, 180, 90);
                    GP.AddLine(Rec.X + r, Rec.Y, Rec.Width - r, Rec.Y);
                    GP.AddArc(Rec.X + Rec.Width - r * 2, Rec.Y, r * 2, r * 2, 270, 90);
                    GP.AddLine(Rec.Width, Rec.Y + r, Rec.Width, Rec.Height - r);
                    GP.AddArc(Rec.X + Rec.Width - r * 2, Rec.Y + Rec.Height - r * 2, r * 2, r * 2, 0, 90);
                    GP.AddLine(Rec.Width - r, Rec.Height, Rec.X + r, Rec.Height);
                    GP.AddArc(Rec.X, Rec.Y + Rec.Height - r * 2, r * 2, r * 2, 90, 90);
                    GP.AddLine(Rec.X, Rec.Height - r, Rec.X, Rec.Y + r);
                    GP.CloseFigure();
                    GH.FillPath(new SolidBrush(color), GP);
                }
            }
        }

    }
}
