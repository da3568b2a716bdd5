using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace WinForm
{
    partial class CleanPassword
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗體設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PictureBox_Close = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Btn_Cancel = new CustomControl.RoundButton(this.components);
            this.Btn_OK = new CustomControl.RoundButton(this.components);
            this.Panel_Move = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureBox_Close
            // 
            this.PictureBox_Close.BackgroundImage = global::Secure_SD_Key.Properties.Resources.Group_238;
            this.PictureBox_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.PictureBox_Close.Location = new System.Drawing.Point(419, 15);
            this.PictureBox_Close.Margin = new System.Windows.Forms.Padding(4);
            this.PictureBox_Close.Name = "PictureBox_Close";
            this.PictureBox_Close.Size = new System.Drawing.Size(43, 40);
            this.PictureBox_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PictureBox_Close.TabIndex = 6;
            this.PictureBox_Close.TabStop = false;
            this.PictureBox_Close.Click += new System.EventHandler(this.PictureBox_Close_Click);
            this.PictureBox_Close.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox_Close_MouseDown);
            this.PictureBox_Close.MouseEnter += new System.EventHandler(this.PictureBox_Close_MouseEnter);
            this.PictureBox_Close.MouseLeave += new System.EventHandler(this.PictureBox_Close_MouseLeave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(66, 76);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(318, 24);
            this.label2.TabIndex = 7;
            this.label2.Text = "Are you sure to remove Password?";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Btn_Cancel.Disabled = false;
            this.Btn_Cancel.DisabledBackColor = System.Drawing.Color.Black;
            this.Btn_Cancel.DisabledForeColor = System.Drawing.Color.Black;
            this.Btn_Cancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Btn_Cancel.FlatAppearance.BorderSize = 0;
            this.Btn_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Btn_Cancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_Cancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Btn_Cancel.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(44)))));
            this.Btn_Cancel.FrameSize = 0;
            this.Btn_Cancel.ImageDisabled = null;
            this.Btn_Cancel.ImageEnabled = null;
            this.Btn_Cancel.ImageMouseHover = null;
            this.Btn_Cancel.ImageScale = ((uint)(100u));
            this.Btn_Cancel.Location = new System.Drawing.Point(258, 135);
            this.Btn_Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.RadioChecked = false;
            this.Btn_Cancel.RadioImageMargin = 4;
            this.Btn_Cancel.RadioImageScale = ((uint)(100u));
            this.Btn_Cancel.RadioOffImage = null;
            this.Btn_Cancel.RadioOnImage = null;
            this.Btn_Cancel.Radius = 5;
            this.Btn_Cancel.Size = new System.Drawing.Size(150, 44);
            this.Btn_Cancel.TabIndex = 9;
            this.Btn_Cancel.Text = "Cancel";
            this.Btn_Cancel.UseVisualStyleBackColor = false;
            this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // Btn_OK
            // 
            this.Btn_OK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_OK.Disabled = false;
            this.Btn_OK.DisabledBackColor = System.Drawing.Color.Black;
            this.Btn_OK.DisabledForeColor = System.Drawing.Color.Black;
            this.Btn_OK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(50)))), ((int)(((byte)(149)))));
            this.Btn_OK.FlatAppearance.BorderSize = 0;
            this.Btn_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Btn_OK.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Btn_OK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Btn_OK.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(44)))));
            this.Btn_OK.FrameSize = 0;
            this.Btn_OK.ImageDisabled = null;
            this.Btn_OK.ImageEnabled = null;
            this.Btn_OK.ImageMouseHover = null;
            this.Btn_OK.ImageScale = ((uint)(100u));
            this.Btn_OK.Location = new System.Drawing.Point(70, 135);
            this.Btn_OK.Margin = new System.Windows.Forms.Padding(4);
            this.Btn_OK.Name = "Btn_OK";
            this.Btn_OK.RadioChecked = false;
            this.Btn_OK.RadioImageMargin = 4;
            this.Btn_OK.RadioImageScale = ((uint)(100u));
            this.Btn_OK.RadioOffImage = null;
            this.Btn_OK.RadioOnImage = null;
            this.Btn_OK.Radius = 5;
            this.Btn_OK.Size = new System.Drawing.Size(150, 44);
            this.Btn_OK.TabIndex = 8;
            this.Btn_OK.Text = "OK";
            this.Btn_OK.UseVisualStyleBackColor = false;
            this.Btn_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // Panel_Move
            // 
            this.Panel_Move.BackColor = System.Drawing.Color.Transparent;
            this.Panel_Move.Location = new System.Drawing.Point(0, 0);
            this.Panel_Move.Margin = new System.Windows.Forms.Padding(0);
            this.Panel_Move.Name = "Panel_Move";
            this.Panel_Move.Size = new System.Drawing.Size(477, 44);
            this.Panel_Move.TabIndex = 10;
            this.Panel_Move.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_Move_MouseDown);
            this.Panel_Move.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_Move_MouseMove);
            this.Panel_Move.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Panel_Move_MouseUp);
            // 
            // CleanPassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(59)))), ((int)(((byte)(75)))));
            this.ClientSize = new System.Drawing.Size(477, 222);
            this.Controls.Add(this.Btn_Cancel);
            this.Controls.Add(this.Btn_OK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.PictureBox_Close);
            this.Controls.Add(this.Panel_Move);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CleanPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CleanPassword";
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox_Close)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox PictureBox_Close;
        private System.Windows.Forms.Label label2;
        private CustomControl.RoundButton Btn_OK;
        private CustomControl.RoundButton Btn_Cancel;
        private System.Windows.Forms.Panel Panel_Move;
    }
}
