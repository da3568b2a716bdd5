/*
 * Borderless confirmation dialog that asks whether to remove a password and reports the choice
 * through Result. OK sets Result to true, while Cancel and the close picture set it to false;
 * closing any other way leaves the default false. Panel_Move lets the user drag the window. The
 * close picture draws a translucent rounded highlight on hover and on press.
 */
using Secure_SD_Key;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace WinForm
{
    public partial class CleanPassword : Form
    {
        public bool Result { get; private set; }

        /// <summary>
        /// These hold the cursor position inside Panel_Move at the left-button press. WndMove stays
        /// true until the button is released.
        /// </summary>
        private int Current_X;
        private int Current_Y;
        private bool WndMove = false;


        public CleanPassword()
        {
            InitializeComponent();
        }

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
                // Shifting by the cursor's offset from the press point keeps that point under the
                // cursor. For example, a press at (10,5) followed by a move to (15,8) shifts the
                // form by (5,3).
                this.Location = new Point(this.Left + e.X - Current_X, this.Top + e.Y - Current_Y);
            }
        }

        private void Panel_Move_MouseUp(object sender, MouseEventArgs e)
        {
            WndMove = false;
        }

        private void PictureBox_Close_Click(object sender, EventArgs e)
        {
            Result = false;
            this.Close();
        }

        private void PictureBox_Close_MouseDown(object sender, MouseEventArgs e)
        {
            TouchEffect(sender, System.Drawing.Color.FromArgb(160, 255, 255, 255));
        }

        private void PictureBox_Close_MouseEnter(object sender, EventArgs e)
        {
            TouchEffect(sender, System.Drawing.Color.FromArgb(100, 250, 250, 250));
        }

        private void PictureBox_Close_MouseLeave(object sender, EventArgs e)
        {
            PictureBox PicBox = (PictureBox)sender;
            // Restores the close image once the pointer leaves.
            PicBox.BackgroundImage = global::Secure_SD_Key.Properties.Resources.Group_238;
        }

        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            Result = false;
            this.Close();
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            Result = true;
            this.Close();
        }

        /// <summary>
        /// Fills a rounded rectangle in the given translucent colour straight onto the control
        /// through CreateGraphics. The rectangle starts at (-1,-1) and runs one pixel past the
        /// width and height, so a 43 by 40 box gives 44 by 41, with corner arcs of diameter 36.
        /// </summary>
        private void TouchEffect(object sender, Color color)
        {
            PictureBox PicBox = (PictureBox)sender;
            var rect = new RectangleF(-1.0f, -1.0f, PicBox.Width + 1, PicBox.Height + 1);
            using (var graphics = PicBox.CreateGraphics())
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (var path = new GraphicsPath())
                {
                    float diameter = 36;

                    path.AddArc(rect.X, rect.Y, diameter, diameter, 180, 90);
                    path.AddLine(rect.X + diameter / 2, rect.Y, rect.Width - diameter / 2, rect.Y);
                    path.AddArc(rect.X + rect.Width - diameter, rect.Y, diameter, diameter, 270, 90);
                    path.AddLine(rect.Width, rect.Y + diameter / 2, rect.Width, rect.Height - diameter / 2);
                    path.AddArc(rect.X + rect.Width - diameter, rect.Y + rect.Height - diameter, diameter, diameter, 0, 90);
                    path.AddLine(rect.Width - diameter / 2, rect.Height, rect.X + diameter / 2, rect.Height);
                    path.AddArc(rect.X, rect.Y + rect.Height - diameter, diameter, diameter, 90, 90);
                    path.AddLine(rect.X, rect.Height - diameter / 2, rect.X, rect.Y + diameter / 2);
                    path.CloseFigure();
                    using (SolidBrush Brush = new SolidBrush(color))
                    {
                        graphics.FillPath(Brush, path);
                    }
                }
            }
        }
    }
}
