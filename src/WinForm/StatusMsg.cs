/*
 * Shows a single message, wrapped in quotes, in a borderless window that closes through its close
 * picture or when Escape, Return or Space is pressed. Dragging works the same way as in the
 * password dialog: the top panel records where the left button went down, and the form then
 * follows the cursor's drift from that point. The close picture gets a translucent rounded
 * highlight painted directly onto it on enter and on press, and leaving the picture reassigns its
 * image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Secure_SD_Key.Properties;

namespace WinForm
{
    public class StatusMsg : Form
    {
        private IContainer components;
        private PictureBox pictureBox1;
        private Label Label_Message;
        private PictureBox PictureBox_Close;
        private Panel Panel_Move;

        public StatusMsg(string Message)
        {
            InitializeComponent();
            // Replaces the designer's sample text. "Done" is shown as "Done" inside quote marks,
            // and a null message shows just a pair of quotes.
            Label_Message.Text = "\"" + Message + "\"";
        }

        // Quit this window either on ESC Key press, Return or space.
        private void StatusMsg_KeyDown(object sender, KeyEventArgs e)
        {
            // Any other key is ignored, so the window stays open.
            if ((e.KeyCode == Keys.Escape) || (e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Space))
            {
                Close();
            }
        }

        #region MovingCode
        int Current_X;
        int Current_Y;
        bool WndMove;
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
            if (WndMove)
            {
                // Because e.X is relative to the panel that moves with the form, the new location
                // keeps the cursor over the spot where the drag began.
                Location = new Point((Left + e.X) - Current_X, (Top + e.Y) - Current_Y);
            }
        }
        private void Panel_Move_MouseUp(object sender, MouseEventArgs e)
        {
            WndMove = false;
        }
        #endregion MovingCode

        #region PictureBox_Close
        private void PictureBox_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void PictureBox_Close_MouseDown(object sender, MouseEventArgs e)
        {
            // More opaque than the hover fill, so pressing the picture looks brighter than simply
            // hovering over it.
            TouchEffect(sender, Color.FromArgb(160, 255, 255, 255));
        }

        private void PictureBox_Close_MouseEnter(object sender, EventArgs e)
        {
            TouchEffect(sender, Color.FromArgb(100, 250, 250, 250));
        }

        private void PictureBox_Close_MouseLeave(object sender, EventArgs e)
        {
            PictureBox_Close.BackgroundImage = Resources.Group_238;
        }
        #endregion PictureBox_Close

        //*********************************************************//
        // Draw Rounded Rectangle
        //*********************************************************//
        private void TouchEffect(object sender, Color color)
        {

            PictureBox pc = (PictureBox)sender;
            // The rectangle is grown by one pixel past the top-left edge. For the 43x40 picture it
            // becomes 44x41, and the 36-wide corner arcs leave only short straight edges between
            // them.
            RectangleF Rectangle = new RectangleF(-1, -1, pc.Width + 1, pc.Height + 1);
            // The fill goes onto the control's surface without a Paint handler, so the next
            // repaint of the picture wipes it.
            using (Graphics g = pc.CreateGraphics())
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath RoundRect = new GraphicsPath())
                {
                    float radius = 18.0f;
                    RoundRect.AddArc(Rectangle.X, Rectangle.Y, radius * 2, radius * 2, 180, 90);
                    RoundRect.AddLine(Rectangle.X + radius, Rectangle.Y, Rectangle.Width - radius, Rectangle.Y);
                    RoundRect.AddArc(Rectangle.X + Rectangle.Width - (radius * 2), Rectangle.Y, radius * 2, radius * 2, 270, 90);
                    RoundRect.AddLine(Rectangle.Width, Rectangle.Y + radius, Rectangle.Width, Rectangle.Height - radius);
                    RoundRect.AddArc(Rectangle.X + Rectangle.Width - (radius * 2), Rectangle.Y + Rectangle.Height - (radius * 2), radius * 2, radius * 2, 0, 90);
                    RoundRect.AddLine(Rectangle.Width - radius, Rectangle.Height, Rectangle.X + radius, Rectangle.Height);
                    RoundRect.AddArc(Rectangle.X, Rectangle.Y + Rectangle.Height - (radius * 2), radius * 2, radius * 2, 90, 90);
                    RoundRect.AddLine(Rectangle.X, Rectangle.Height - radius, Rectangle.X, Rectangle.Y + radius);
                    RoundRect.CloseFigure();

                    using (SolidBrush Brush = new SolidBrush(color))
                    {
                        g.FillPath(Brush, RoundRect);
                    }
                }
            }
        }

        /// <summary>
        /// InitializeComponent never creates a container here, so components stays null and only
        /// the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires the drag, close and key handlers. No control here takes tab focus, and the quoted
        /// label text is overwritten by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            Label_Message = new Label();
            pictureBox1 = new PictureBox();
            PictureBox_Close = new PictureBox();
            Panel_Move = new Panel();
            ((ISupportInitialize)(pictureBox1)).BeginInit();
            ((ISupportInitialize)(PictureBox_Close)).BeginInit();
            SuspendLayout();
            // 
            // Label_Message
            // 
            Label_Message.Font = new Font("Tahoma", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Label_Message.ForeColor = Color.Silver;
            Label_Message.Location = new Point(12, 141);
            Label_Message.Margin = new Padding(4, 0, 4, 0);
            Label_Message.Name = "Label_Message";
            Label_Message.Size = new Size(507, 31);
            Label_Message.TabIndex = 2;
            Label_Message.Text = "\"Normal Status, No password exist\"";
            Label_Message.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImage = Resources.confidential;
            pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox1.Location = new Point(209, 51);
            pictureBox1.Margin = new Padding(4, 4, 4, 4);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(116, 75);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // PictureBox_Close
            // 
            PictureBox_Close.BackgroundImage = Resources.Group_238;
            PictureBox_Close.BackgroundImageLayout = ImageLayout.Zoom;
            PictureBox_Close.Location = new Point(476, 15);
            PictureBox_Close.Margin = new Padding(4, 4, 4, 4);
            PictureBox_Close.Name = "PictureBox_Close";
            PictureBox_Close.Size = new Size(43, 40);
            PictureBox_Close.SizeMode = PictureBoxSizeMode.Zoom;
            PictureBox_Close.TabIndex = 4;
            PictureBox_Close.TabStop = false;
            PictureBox_Close.Click += new EventHandler(PictureBox_Close_Click);
            PictureBox_Close.MouseDown += new MouseEventHandler(PictureBox_Close_MouseDown);
            PictureBox_Close.MouseEnter += new EventHandler(PictureBox_Close_MouseEnter);
            PictureBox_Close.MouseLeave += new EventHandler(PictureBox_Close_MouseLeave);
            // 
            // Panel_Move
            // 
            Panel_Move.BackColor = Color.Transparent;
            Panel_Move.Location = new Point(0, 0);
            Panel_Move.Margin = new Padding(0);
            Panel_Move.Name = "Panel_Move";
            Panel_Move.Size = new Size(533, 44);
            Panel_Move.TabIndex = 14;
            Panel_Move.MouseDown += new MouseEventHandler(Panel_Move_MouseDown);
            Panel_Move.MouseMove += new MouseEventHandler(Panel_Move_MouseMove);
            Panel_Move.MouseUp += new MouseEventHandler(Panel_Move_MouseUp);
            // 
            // StatusMsg
            // 
            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(52, 59, 75);
            ClientSize = new Size(533, 196);
            Controls.Add(PictureBox_Close);
            Controls.Add(Label_Message);
            Controls.Add(pictureBox1);
            Controls.Add(Panel_Move);
            ForeColor = SystemColors.ControlLightLight;
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4, 4, 4, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StatusMsg";
            RightToLeft = RightToLeft.No;
            ShowIcon = false;
            StartPosition = FormStartPosition.Manual;
            KeyDown += new KeyEventHandler(StatusMsg_KeyDown);
            ((ISupportInitialize)(pictureBox1)).EndInit();
            ((ISupportInitialize)(PictureBox_Close)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
