/*
 * Collects a new password twice in a borderless dialog and hands it back through Password and
 * Result once both entries match. Each text box shows a placeholder while it is empty and
 * unfocused, and the shared Enter and Leave handlers swap that placeholder in and out and set
 * masking from the Show Password box. A background task started on Load polls both boxes about ten
 * times a second and enables OK only when neither holds its placeholder or is empty. FormClosing
 * cancels that task and waits for it to end. The top panel drags the window, and the close picture
 * draws a highlight when the mouse enters it or presses on it.
 */
using CustomControl;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Secure_SD_Key.Properties;

namespace WinForm
{
    public class SetPassword : Form
    {
        /// <summary>
        /// Set only when both entries match on OK. It stays null if the dialog is closed any other
        /// way.
        /// </summary>
        public string Password { get; private set; }
        /// <summary>
        /// True only after a matched OK. The close picture sets it to false, and it also stays
        /// false by default on any other close.
        /// </summary>
        public bool Result { get; private set; }
        /// <summary>
        /// Cancelled in FormClosing to end the watcher loop, which checks it once per pass.
        /// </summary>
        private CancellationTokenSource _StopWatch;
        /// <summary>
        /// Kept so FormClosing can block until the watcher has left its loop.
        /// </summary>
        private Task _WatchPassword;

        private IContainer components;
        private PictureBox PictureBox_Close;
        private Label label1;
        private PictureBox pictureBox1;
        private TextBox TextBox_Password;
        private TextBox TextBox_Password2;
        private CheckBox CheckBox_ShowPassword;
        private Panel Panel_Move;
        private RoundButton Btn_OK;

        public SetPassword()
        {
            // This call required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Runs once before the form is first shown, so the watcher starts only after the handle
        /// exists and BeginInvoke has a target.
        /// </summary>
        private void SetPassword_Load(object sender, EventArgs e)
        {
            // some size changes
            TextBox_Password.AutoSize = false;
            // With AutoSize off, a single-line TextBox keeps this height instead of the one taken
            // from its font.
            TextBox_Password.Height = 28;
            
            TextBox_Password2.AutoSize = false;
            TextBox_Password2.Height = 28;

            // background job watching TextBox content to enable/disable Button_OK
            _StopWatch = new CancellationTokenSource();
            // The loop has no exit of its own other than cancellation or an exception, so
            // FormClosing must cancel it.
            _WatchPassword = Task.Run(() => {
                try
                {
                    while (!_StopWatch.IsCancellationRequested) // cancelled from outside
                    {
                        // BeginInvoke queues the check on the UI thread without waiting for it, so
                        // FormClosing's Wait never waits on a watcher that waits on the UI thread.
                        // If the form's handle is gone it throws, and the catch below ends the loop.
                        BeginInvoke(new MethodInvoker(() => { // BeginInvoke is thread safe for main Thred/ Form
                            // A box counts as unset when it is empty or still shows its
                            // placeholder, so typing the placeholder text itself also leaves OK
                            // disabled.
                            if ((TextBox_Password.Text == "Enter Password") || (TextBox_Password.Text.Length == 0) ||
                                (TextBox_Password2.Text == "Confirm Password") || (TextBox_Password2.Text.Length == 0))
                            {
                                Btn_OK.Disabled = true;
                            }
                            else
                            {
                                Btn_OK.Disabled = false;
                            }
                        }));
                        // This pause bounds how long FormClosing's Wait can block, roughly one
                        // sleep of 100 ms.
                        Thread.Sleep(100); // frequency 10 times a second
                    }
                }catch(Exception){} // we don't care for problems
                return;
            }, _StopWatch.Token);
        }
        /// <summary>
        /// The order matters: Cancel first, so that Wait returns once the current pass finishes its
        /// sleep.
        /// </summary>
        private void SetPassword_FormClosing(object sender, FormClosingEventArgs e)
        {
            _StopWatch.Cancel();
            _WatchPassword.Wait();
        }

        #region Movinging code
        /// <summary>
        /// Cursor position inside the panel at the moment the left button went down, used as the
        /// drag anchor.
        /// </summary>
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
                // e.X is measured against the panel, which moves with the form, so the form shifts
                // by the cursor's drift from the anchor. For example, pressing at x=100 and moving
                // to x=110 moves the form 10 pixels right, after which the cursor sits at x=100
                // again.
                Location = new Point((Left + e.X) - Current_X, (Top + e.Y) - Current_Y);
            }
        }
        private void Panel_Move_MouseUp(object sender, MouseEventArgs e)
        {
            WndMove = false;
        }
        #endregion Movinging code


        #region PictureBox_Close
        private void PictureBox_Close_Click(object sender, EventArgs e)
        {
            // This lets a caller that checks Result treat a close through this picture as a
            // cancel.
            Result = false;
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
            // Reassigns the designer's image, meant to clear the highlight that TouchEffect
            // painted over it.
            PictureBox_Close.BackgroundImage = Resources.Group_238;
        }
        #endregion PictureBox_Close

        #region ShowPassword
        /// <summary>
        /// Unchecking masks only the boxes that hold real input, so a placeholder stays readable.
        /// </summary>
        private void CheckBox_ShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if(CheckBox_ShowPassword.Checked)
            {
                TextBox_Password.UseSystemPasswordChar = false;
                TextBox_Password2.UseSystemPasswordChar = false;
            }
            else
            {
                if (TextBox_Password.Text != "Enter Password")
                {
                    TextBox_Password.UseSystemPasswordChar = true;
                }
                if (TextBox_Password2.Text != "Confirm Password")
                {
                    TextBox_Password2.UseSystemPasswordChar = true;
                }
            }
        }
        #endregion ShowPassword

        

        #region TextBox_Password
        // Entering a TextBox
        private void TextBox_Password_Enter(object sender, EventArgs e)
        {
            // Shared by both boxes. The box is told apart by its Name, so renaming either control
            // in the designer breaks the placeholder checks here and in Leave.
            TextBox TB_LastEnter = (TextBox)sender;
            DoubleBuffered = true; // required

            // clear Text
            if ((TB_LastEnter.Name == "TextBox_Password" && TB_LastEnter.Text == "Enter Password") ||
                (TB_LastEnter.Name == "TextBox_Password2" && TB_LastEnter.Text == "Confirm Password"))
            {
                // Only the placeholder is cleared, so text the user has already typed survives
                // leaving the box and coming back.
                TB_LastEnter.Clear();
            }

            // show/hide password strings
            if (CheckBox_ShowPassword.Checked == true)
            {
                TB_LastEnter.UseSystemPasswordChar = false;
            }
            else
            {
                TB_LastEnter.UseSystemPasswordChar = true;
            }

            DoubleBuffered = false; // consume less CPU bandwidth
        }

        /// <summary>
        /// An emptied box gets its placeholder back with masking off, so the hint shows as plain
        /// text rather than as dots.
        /// </summary>
        private void TextBox_Password_Leave(object sender, EventArgs e)
        {
            TextBox TB_LastLeave = (TextBox)sender;
            if (TB_LastLeave.Text.Length == 0)
            {
                if (TB_LastLeave.Name == "TextBox_Password")
                {
                    TB_LastLeave.UseSystemPasswordChar = false;
                    TB_LastLeave.Text = "Enter Password";
                }
                if (TB_LastLeave.Name == "TextBox_Password2")
                {
                    TB_LastLeave.UseSystemPasswordChar = false;
                    TB_LastLeave.Text = "Confirm Password";
                }
            }
        }
        #endregion TextBox_Password

        //*********************************************************//
        // Button OK
        //*********************************************************//
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // The compare is ordinal and case-sensitive. The watcher already keeps both boxes away
            // from empty and from their placeholders when OK is enabled.
            if (TextBox_Password.Text != TextBox_Password2.Text) // no match
            {
                MessageBox.Show("The confirm password confirmation doesn't match", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Both boxes are left empty rather than given placeholders back, and the watcher
                // then disables OK until both are filled again.
                TextBox_Password.Clear();
                TextBox_Password2.Clear();
            }
            else // match, save it, and exit the form
            {
                // Password and Result are set before Close, so a caller that reads them after the
                // dialog returns sees the final values.
                Password = TextBox_Password.Text;
                Result = true;
                Close();
            }
        }

        //*********************************************************//
        // Draw Rounded Rectangle
        //*********************************************************//
        private void TouchEffect(object sender, Color color)
        {
            // Drawing goes through CreateGraphics rather than Paint, so the fill lasts only until
            // the picture next repaints.
            PictureBox pc = (PictureBox)sender;
            // The box starts one pixel up and to the left. For the 43x40 close picture this gives
            // 44x41 at (-1,-1), and with a radius of 18 each corner arc is 36 across, so the
            // straight top edge runs only from x=17 to x=26.
            RectangleF Rectangle = new RectangleF(-1, -1, pc.Width + 1, pc.Height + 1);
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

                    // The colours passed in have alpha 100 or 160, so the image still shows
                    // through the fill.
                    using (SolidBrush Brush = new SolidBrush(color))
                    {
                        g.FillPath(Brush, RoundRect);
                    }
                }
            }
        }

        private void TextBox_Password_KeyPress(object sender, KeyPressEventArgs e)
        {
            // While OK is enabled, Enter runs the same match check as clicking OK, and that
            // handler ignores its arguments, so null is passed.
            if (e.KeyChar == (char)Keys.Enter && !Btn_OK.Disabled)
            {
                Btn_OK_Click(null, null);
            }
        }

        /// <summary>
        /// components holds Btn_OK, which was built with it, so disposing the container also
        /// disposes that button.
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
        /// Both password boxes share one set of Enter, KeyPress and Leave handlers and are limited
        /// to 31 characters. Load and FormClosing are wired here, and they start and stop the
        /// watcher.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            PictureBox_Close = new PictureBox();
            label1 = new Label();
            pictureBox1 = new PictureBox();
            TextBox_Password = new TextBox();
            TextBox_Password2 = new TextBox();
            CheckBox_ShowPassword = new CheckBox();
            Panel_Move = new Panel();
            Btn_OK = new RoundButton(components);
            ((ISupportInitialize)(PictureBox_Close)).BeginInit();
            ((ISupportInitialize)(pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // PictureBox_Close
            // 
            PictureBox_Close.BackgroundImage = Resources.Group_238;
            PictureBox_Close.BackgroundImageLayout = ImageLayout.Zoom;
            PictureBox_Close.Location = new Point(475, 15);
            PictureBox_Close.Margin = new Padding(4);
            PictureBox_Close.Name = "PictureBox_Close";
            PictureBox_Close.Size = new Size(43, 40);
            PictureBox_Close.SizeMode = PictureBoxSizeMode.Zoom;
            PictureBox_Close.TabIndex = 5;
            PictureBox_Close.TabStop = false;
            PictureBox_Close.Click += new EventHandler(PictureBox_Close_Click);
            PictureBox_Close.MouseDown += new MouseEventHandler(PictureBox_Close_MouseDown);
            PictureBox_Close.MouseEnter += new EventHandler(PictureBox_Close_MouseEnter);
            PictureBox_Close.MouseLeave += new EventHandler(PictureBox_Close_MouseLeave);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = Color.FromArgb(224, 224, 224);
            label1.Location = new Point(225, 39);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(129, 24);
            label1.TabIndex = 6;
            label1.Text = "Set Password";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImage = Resources.key;
            pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox1.Location = new Point(171, 31);
            pictureBox1.Margin = new Padding(4);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(51, 40);
            pictureBox1.TabIndex = 7;
            pictureBox1.TabStop = false;
            // 
            // TextBox_Password
            // 
            TextBox_Password.AcceptsTab = true;
            TextBox_Password.AccessibleDescription = "";
            TextBox_Password.BackColor = Color.White;
            TextBox_Password.BorderStyle = BorderStyle.FixedSingle;
            TextBox_Password.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TextBox_Password.ForeColor = Color.FromArgb(64, 64, 64);
            TextBox_Password.Location = new Point(104, 92);
            TextBox_Password.Margin = new Padding(4);
            TextBox_Password.MaxLength = 31;
            TextBox_Password.Name = "TextBox_Password";
            TextBox_Password.Size = new Size(325, 27);
            TextBox_Password.TabIndex = 8;
            TextBox_Password.Text = "Enter Password";
            TextBox_Password.Enter += new EventHandler(TextBox_Password_Enter);
            TextBox_Password.KeyPress += new KeyPressEventHandler(TextBox_Password_KeyPress);
            TextBox_Password.Leave += new EventHandler(TextBox_Password_Leave);
            // 
            // TextBox_Password2
            // 
            TextBox_Password2.AccessibleDescription = "";
            TextBox_Password2.BackColor = Color.White;
            TextBox_Password2.BorderStyle = BorderStyle.FixedSingle;
            TextBox_Password2.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TextBox_Password2.ForeColor = Color.FromArgb(64, 64, 64);
            TextBox_Password2.Location = new Point(104, 151);
            TextBox_Password2.Margin = new Padding(4);
            TextBox_Password2.MaxLength = 31;
            TextBox_Password2.Name = "TextBox_Password2";
            TextBox_Password2.Size = new Size(325, 27);
            TextBox_Password2.TabIndex = 9;
            TextBox_Password2.Text = "Confirm Password";
            TextBox_Password2.Enter += new EventHandler(TextBox_Password_Enter);
            TextBox_Password2.KeyPress += new KeyPressEventHandler(TextBox_Password_KeyPress);
            TextBox_Password2.Leave += new EventHandler(TextBox_Password_Leave);
            // 
            // CheckBox_ShowPassword
            // 
            CheckBox_ShowPassword.AutoSize = true;
            CheckBox_ShowPassword.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            CheckBox_ShowPassword.ForeColor = Color.FromArgb(224, 224, 224);
            CheckBox_ShowPassword.Location = new Point(104, 210);
            CheckBox_ShowPassword.Margin = new Padding(4);
            CheckBox_ShowPassword.Name = "CheckBox_ShowPassword";
            CheckBox_ShowPassword.Size = new Size(170, 28);
            CheckBox_ShowPassword.TabIndex = 12;
            CheckBox_ShowPassword.Text = "Show Password";
            CheckBox_ShowPassword.UseVisualStyleBackColor = true;
            CheckBox_ShowPassword.CheckedChanged += new EventHandler(CheckBox_ShowPassword_CheckedChanged);
            // 
            // Panel_Move
            // 
            Panel_Move.BackColor = Color.Transparent;
            Panel_Move.Location = new Point(0, 0);
            Panel_Move.Margin = new Padding(0);
            Panel_Move.Name = "Panel_Move";
            Panel_Move.Size = new Size(533, 44);
            Panel_Move.TabIndex = 13;
            Panel_Move.MouseDown += new MouseEventHandler(Panel_Move_MouseDown);
            Panel_Move.MouseMove += new MouseEventHandler(Panel_Move_MouseMove);
            Panel_Move.MouseUp += new MouseEventHandler(Panel_Move_MouseUp);
            // 
            // Btn_OK
            // 
            Btn_OK.BackColor = Color.FromArgb(129, 50, 149);
            Btn_OK.Disabled = false;
            Btn_OK.DisabledBackColor = Color.FromArgb(64, 0, 64);
            Btn_OK.DisabledForeColor = Color.DimGray;
            Btn_OK.FlatAppearance.BorderSize = 0;
            Btn_OK.FlatStyle = FlatStyle.Flat;
            Btn_OK.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            Btn_OK.ForeColor = Color.Silver;
            Btn_OK.FrameColor = Color.FromArgb(34, 34, 44);
            Btn_OK.FrameSize = 0;
            Btn_OK.ImageDisabled = null;
            Btn_OK.ImageEnabled = null;
            Btn_OK.ImageMouseHover = null;
            Btn_OK.ImageScale = 100U;
            Btn_OK.Location = new Point(301, 205);
            Btn_OK.Margin = new Padding(4);
            Btn_OK.Name = "Btn_OK";
            Btn_OK.RadioChecked = false;
            Btn_OK.RadioImageMargin = 4;
            Btn_OK.RadioImageScale = 100U;
            Btn_OK.RadioOffImage = null;
            Btn_OK.RadioOnImage = null;
            Btn_OK.Radius = 5;
            Btn_OK.Size = new Size(128, 38);
            Btn_OK.TabIndex = 14;
            Btn_OK.Text = "OK";
            Btn_OK.UseVisualStyleBackColor = false;
            Btn_OK.Click += new EventHandler(Btn_OK_Click);
            // 
            // SetPassword
            // 
            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(52, 59, 75);
            ClientSize = new Size(533, 275);
            Controls.Add(Btn_OK);
            Controls.Add(CheckBox_ShowPassword);
            Controls.Add(TextBox_Password2);
            Controls.Add(TextBox_Password);
            Controls.Add(pictureBox1);
            Controls.Add(label1);
            Controls.Add(PictureBox_Close);
            Controls.Add(Panel_Move);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4);
            Name = "SetPassword";
            StartPosition = FormStartPosition.Manual;
            Tag = "";
            Text = "SetPassword";
            FormClosing += new FormClosingEventHandler(SetPassword_FormClosing);
            Load += new EventHandler(SetPassword_Load);
            ((ISupportInitialize)(PictureBox_Close)).EndInit();
            ((ISupportInitialize)(pictureBox1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
