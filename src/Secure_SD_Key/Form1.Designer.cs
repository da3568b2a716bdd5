namespace Secure_SD_Key
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PictureBox_Logo = new System.Windows.Forms.PictureBox();
            this.Label_Title = new System.Windows.Forms.Label();
            this.PictureBox_Minimize = new System.Windows.Forms.PictureBox();
            this.PictureBox_Close = new System.Windows.Forms.PictureBox();
            this.Btn_Drive = new CustomControl.RoundButton(this.components);
            this.ContextMenuStrip_Drive = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Label_Space = new System.Windows.Forms.Label();
            this.PanelProgressBar_Detect = new CustomControl.PanelProgressBar(this.components);
            this.Btn_SetPassword = new CustomControl.RoundButton(this.components);
            this.Btn_RemovePassword = new CustomControl.RoundButton(this.components);
            this.Btn_Status = new CustomControl.RoundButton(this.components);
            this.Panel_Move = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Minimize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureBox_Logo
            // 
            this.PictureBox_Logo.BackgroundImage = global::Secure_SD_Key.Properties.Resources.logo;
            this.PictureBox_Logo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.PictureBox_Logo.Location = new System.Drawing.Point(20, 10);
            this.PictureBox_Logo.Margin = new System.Windows.Forms.Padding(4);
            this.PictureBox_Logo.Name = "PictureBox_Logo";
            this.PictureBox_Logo.Size = new System.Drawing.Size(43, 40);
            this.PictureBox_Logo.TabIndex = 0;
            this.PictureBox_Logo.TabStop = false;
            // 
            // Label_Title
            // 
            this.Label_Title.AutoSize = true;
            this.Label_Title.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label_Title.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Label_Title.Location = new System.Drawing.Point(70, 18);
            this.Label_Title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label_Title.Name = "Label_Title";
            this.Label_Title.Size = new System.Drawing.Size(129, 24);
            this.Label_Title.TabIndex = 1;
            this.Label_Title.Text = "Secure SD Key";
            // 
            // PictureBox_Minimize
            // 
            this.PictureBox_Minimize.BackgroundImage = global::Secure_SD_Key.Properties.Resources.minimize;
            this.PictureBox_Minimize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.PictureBox_Minimize.Location = new System.Drawing.Point(425, 15);
            this.PictureBox_Minimize.Margin = new System.Windows.Forms.Padding(4);
            this.PictureBox_Minimize.Name = "PictureBox_Minimize";
            this.PictureBox_Minimize.Size = new System.Drawing.Size(43, 40);
            this.PictureBox_Minimize.TabIndex = 2;
            this.PictureBox_Minimize.TabStop = false;
            this.PictureBox_Minimize.Click += new System.EventHandler(this.PictureBox_Minimize_Click);
            // 
            // PictureBox_Close
            // 
            this.PictureBox_Close.BackgroundImage = global::Secure_SD_Key.Properties.Resources.close;
            this.PictureBox_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.PictureBox_Close.Location = new System.Drawing.Point(476, 15);
            this.PictureBox_Close.Margin = new System.Windows.Forms.Padding(4);
            this.PictureBox_Close.Name = "PictureBox_Close";
            this.PictureBox_Close.Size = new System.Drawing.Size(43, 40);
            this.PictureBox_Close.TabIndex = 3;
            this.PictureBox_Close.TabStop = false;
            this.PictureBox_Close.Click += new System.EventHandler(this.PictureBox_Close_Click);
            // 
            // Btn_Drive
            // 
            this.Btn_Drive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Btn_Drive.Disabled = false;
            this.Btn_Drive.DisabledBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(44)))), ((int)(((byte)(56)))));
            this.Btn_Drive.DisabledForeColor = System.Drawing.Color.DimGray;
            this.Btn_Drive.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Btn_Drive.FlatAppearance.BorderSize = 0;
            this.Btn_Drive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Btn_Drive.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_Drive.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Btn_Drive.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Btn_Drive.FrameSize = 0;
            this.Btn_Drive.ImageDisabled = null;
            this.Btn_Drive.ImageEnabled = null;
            this.Btn_Drive.ImageMouseHover = null;
            this.Btn_Drive.ImageScale = ((uint)(100u));
            this.Btn_Drive.Location = new System.Drawing.Point(40, 70);
            this.Btn_Drive.Margin = new System.Windows.Forms.Padding(4);
            this.Btn_Drive.Name = "Btn_Drive";
            this.Btn_Drive.RadioChecked = false;
            this.Btn_Drive.RadioImageMargin = 4;
            this.Btn_Drive.RadioImageScale = ((uint)(100u));
            this.Btn_Drive.RadioOffImage = null;
            this.Btn_Drive.RadioOnImage = null;
            this.Btn_Drive.Radius = 5;
            this.Btn_Drive.Size = new System.Drawing.Size(453, 44);
            this.Btn_Drive.TabIndex = 4;
            this.Btn_Drive.Text = "Detecting drives...";
            this.Btn_Drive.UseVisualStyleBackColor = false;
            this.Btn_Drive.Click += new System.EventHandler(this.Btn_Drive_Click);
            // 
            // ContextMenuStrip_Drive
            // 
            this.ContextMenuStrip_Drive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ContextMenuStrip_Drive.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContextMenuStrip_Drive.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ContextMenuStrip_Drive.Name = "ContextMenuStrip_Drive";
            this.ContextMenuStrip_Drive.ShowImageMargin = false;
            this.ContextMenuStrip_Drive.Size = new System.Drawing.Size(61, 4);
            this.ContextMenuStrip_Drive.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ContextMenuStrip_Drive_ItemClicked);
            // 
            // Label_Space
            // 
            this.Label_Space.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label_Space.ForeColor = System.Drawing.Color.Silver;
            this.Label_Space.Location = new System.Drawing.Point(40, 122);
            this.Label_Space.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label_Space.Name = "Label_Space";
            this.Label_Space.Size = new System.Drawing.Size(453, 24);
            this.Label_Space.TabIndex = 5;
            this.Label_Space.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PanelProgressBar_Detect
            // 
            this.PanelProgressBar_Detect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.PanelProgressBar_Detect.Interval = 100;
            this.PanelProgressBar_Detect.Location = new System.Drawing.Point(40, 152);
            this.PanelProgressBar_Detect.Margin = new System.Windows.Forms.Padding(0);
            this.PanelProgressBar_Detect.MoveColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.PanelProgressBar_Detect.MoveLength = 5;
            this.PanelProgressBar_Detect.Name = "PanelProgressBar_Detect";
            this.PanelProgressBar_Detect.Size = new System.Drawing.Size(453, 8);
            this.PanelProgressBar_Detect.TabIndex = 6;
            // 
            // Btn_SetPassword
            // 
            this.Btn_SetPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_SetPassword.Disabled = false;
            this.Btn_SetPassword.DisabledBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(44)))), ((int)(((byte)(56)))));
            this.Btn_SetPassword.DisabledForeColor = System.Drawing.Color.DimGray;
            this.Btn_SetPassword.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_SetPassword.FlatAppearance.BorderSize = 0;
            this.Btn_SetPassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Btn_SetPassword.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_SetPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Btn_SetPassword.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_SetPassword.FrameSize = 0;
            this.Btn_SetPassword.Image = global::Secure_SD_Key.Properties.Resources.key;
            this.Btn_SetPassword.ImageDisabled = global::Secure_SD_Key.Properties.Resources.key_dis;
            this.Btn_SetPassword.ImageEnabled = global::Secure_SD_Key.Properties.Resources.key;
            this.Btn_SetPassword.ImageMouseHover = null;
            this.Btn_SetPassword.ImageScale = ((uint)(100u));
            this.Btn_SetPassword.Location = new System.Drawing.Point(40, 180);
            this.Btn_SetPassword.Margin = new System.Windows.Forms.Padding(4);
            this.Btn_SetPassword.Name = "Btn_SetPassword";
            this.Btn_SetPassword.RadioChecked = false;
            this.Btn_SetPassword.RadioImageMargin = 4;
            this.Btn_SetPassword.RadioImageScale = ((uint)(100u));
            this.Btn_SetPassword.RadioOffImage = null;
            this.Btn_SetPassword.RadioOnImage = null;
            this.Btn_SetPassword.Radius = 5;
            this.Btn_SetPassword.Size = new System.Drawing.Size(140, 96);
            this.Btn_SetPassword.TabIndex = 7;
            this.Btn_SetPassword.Text = "Set Password";
            this.Btn_SetPassword.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Btn_SetPassword.UseVisualStyleBackColor = false;
            this.Btn_SetPassword.Click += new System.EventHandler(this.Btn_SetPassword_Click);
            // 
            // Btn_RemovePassword
            // 
            this.Btn_RemovePassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_RemovePassword.Disabled = false;
            this.Btn_RemovePassword.DisabledBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(44)))), ((int)(((byte)(56)))));
            this.Btn_RemovePassword.DisabledForeColor = System.Drawing.Color.DimGray;
            this.Btn_RemovePassword.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_RemovePassword.FlatAppearance.BorderSize = 0;
            this.Btn_RemovePassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Btn_RemovePassword.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_RemovePassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Btn_RemovePassword.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_RemovePassword.FrameSize = 0;
            this.Btn_RemovePassword.Image = global::Secure_SD_Key.Properties.Resources.lock2;
            this.Btn_RemovePassword.ImageDisabled = global::Secure_SD_Key.Properties.Resources.lock2_dis;
            this.Btn_RemovePassword.ImageEnabled = global::Secure_SD_Key.Properties.Resources.lock2;
            this.Btn_RemovePassword.ImageMouseHover = null;
            this.Btn_RemovePassword.ImageScale = ((uint)(100u));
            this.Btn_RemovePassword.Location = new System.Drawing.Point(196, 180);
            this.Btn_RemovePassword.Margin = new System.Windows.Forms.Padding(4);
            this.Btn_RemovePassword.Name = "Btn_RemovePassword";
            this.Btn_RemovePassword.RadioChecked = false;
            this.Btn_RemovePassword.RadioImageMargin = 4;
            this.Btn_RemovePassword.RadioImageScale = ((uint)(100u));
            this.Btn_RemovePassword.RadioOffImage = null;
            this.Btn_RemovePassword.RadioOnImage = null;
            this.Btn_RemovePassword.Radius = 5;
            this.Btn_RemovePassword.Size = new System.Drawing.Size(140, 96);
            this.Btn_RemovePassword.TabIndex = 8;
            this.Btn_RemovePassword.Text = "Remove Password";
            this.Btn_RemovePassword.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Btn_RemovePassword.UseVisualStyleBackColor = false;
            this.Btn_RemovePassword.Click += new System.EventHandler(this.Btn_RemovePassword_Click);
            // 
            // Btn_Status
            // 
            this.Btn_Status.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_Status.Disabled = false;
            this.Btn_Status.DisabledBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(44)))), ((int)(((byte)(56)))));
            this.Btn_Status.DisabledForeColor = System.Drawing.Color.DimGray;
            this.Btn_Status.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_Status.FlatAppearance.BorderSize = 0;
            this.Btn_Status.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Btn_Status.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_Status.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Btn_Status.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_Status.FrameSize = 0;
            this.Btn_Status.Image = global::Secure_SD_Key.Properties.Resources.shield;
            this.Btn_Status.ImageDisabled = global::Secure_SD_Key.Properties.Resources.shield2_dis;
            this.Btn_Status.ImageEnabled = global::Secure_SD_Key.Properties.Resources.shield;
            this.Btn_Status.ImageMouseHover = null;
            this.Btn_Status.ImageScale = ((uint)(100u));
            this.Btn_Status.Location = new System.Drawing.Point(353, 180);
            this.Btn_Status.Margin = new System.Windows.Forms.Padding(4);
            this.Btn_Status.Name = "Btn_Status";
            this.Btn_Status.RadioChecked = false;
            this.Btn_Status.RadioImageMargin = 4;
            this.Btn_Status.RadioImageScale = ((uint)(100u));
            this.Btn_Status.RadioOffImage = null;
            this.Btn_Status.RadioOnImage = null;
            this.Btn_Status.Radius = 5;
            this.Btn_Status.Size = new System.Drawing.Size(140, 96);
            this.Btn_Status.TabIndex = 9;
            this.Btn_Status.Text = "Status";
            this.Btn_Status.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Btn_Status.UseVisualStyleBackColor = false;
            this.Btn_Status.Click += new System.EventHandler(this.Btn_Status_Click);
            // 
            // Panel_Move
            // 
            this.Panel_Move.BackColor = System.Drawing.Color.Transparent;
            this.Panel_Move.Location = new System.Drawing.Point(0, 0);
            this.Panel_Move.Margin = new System.Windows.Forms.Padding(0);
            this.Panel_Move.Name = "Panel_Move";
            this.Panel_Move.Size = new System.Drawing.Size(533, 44);
            this.Panel_Move.TabIndex = 10;
            this.Panel_Move.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_Move_MouseDown);
            this.Panel_Move.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_Move_MouseMove);
            this.Panel_Move.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Panel_Move_MouseUp);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(59)))), ((int)(((byte)(75)))));
            this.ClientSize = new System.Drawing.Size(533, 300);
            this.Controls.Add(this.Btn_Status);
            this.Controls.Add(this.Btn_RemovePassword);
            this.Controls.Add(this.Btn_SetPassword);
            this.Controls.Add(this.PanelProgressBar_Detect);
            this.Controls.Add(this.Label_Space);
            this.Controls.Add(this.Btn_Drive);
            this.Controls.Add(this.PictureBox_Close);
            this.Controls.Add(this.PictureBox_Minimize);
            this.Controls.Add(this.Label_Title);
            this.Controls.Add(this.PictureBox_Logo);
            this.Controls.Add(this.Panel_Move);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Secure SD Key";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Minimize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Close)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox PictureBox_Logo;
        private System.Windows.Forms.Label Label_Title;
        private System.Windows.Forms.PictureBox PictureBox_Minimize;
        private System.Windows.Forms.PictureBox PictureBox_Close;
        internal CustomControl.RoundButton Btn_Drive;
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip_Drive;
        internal System.Windows.Forms.Label Label_Space;
        private CustomControl.PanelProgressBar PanelProgressBar_Detect;
        internal CustomControl.RoundButton Btn_SetPassword;
        internal CustomControl.RoundButton Btn_RemovePassword;
        internal CustomControl.RoundButton Btn_Status;
        private System.Windows.Forms.Panel Panel_Move;
    }
}
