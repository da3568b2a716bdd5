/*
 * Defines a flat WinForms button that is clipped to a rounded rectangle and outlined each time it
 * is painted, with an optional image at its right edge chosen by RadioChecked. OnPaint first lets
 * Mode decide how much of the standard button is drawn. It then builds a path with RoundedRect,
 * sets that path as the control's Region and strokes it with FrameColor. Disabled takes the place
 * of Enabled: the control stays enabled, OnClick drops clicks while Disabled is set, and the
 * setter swaps colors and image. The earlier colors are kept in protected backup fields so that
 * re-enabling can restore them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControl
{
    /// <summary>
    /// DefaultEvent makes Click the event the designer opens when the button is double-clicked.
    /// </summary>
    [DefaultEvent("Click")]
    public class RoundButton : Button
    {
        #region 屬性

        /// <summary>
        /// Radio On Image
        /// </summary>
        [Description("Radio On Image")]
        [Category("Special")]
        [DefaultValue(typeof(Image))]
        public Image RadioOnImage { get; set; }

        /// <summary>
        /// Radio Off Image
        /// </summary>
        [Description("Radio Off Image")]
        [Category("Special")]
        [DefaultValue(typeof(Image))]
        public Image RadioOffImage { get; set; }

        /// <summary>
        /// Image Enabled
        /// </summary>
        [Description("Image Enabled")]
        [Category("Special")]
        [DefaultValue(typeof(Image))]
        public Image ImageEnabled { get; set; }

        /// <summary>
        /// Image Disabled
        /// </summary>
        [Description("Image Disabled")]
        [Category("Special")]
        [DefaultValue(typeof(Image))]
        public Image ImageDisabled { get; set; }

        /// <summary>
        /// Image Mouse Hover
        /// </summary>
        [Description("Image Mouse Hover")]
        [Category("Special")]
        [DefaultValue(typeof(Image))]
        public Image ImageMouseHover { get; set; }

        /// <summary>
        /// Disabled (取代Enabled)
        /// </summary>
        [DescriptionAttribute("Disabled (取代Enabled)")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(bool))]
        public bool Disabled
        {
            get { return _Disabled; }
            set
            {
                // The stored value is what OnClick checks, even on the first assignment, when the
                // colors and image are left alone.
                _Disabled = value;

                // The first write only stores the value: a button whose first Disabled write is
                // true keeps its normal colors and image until Disabled is set again.
                if (_FirstSetDisabled)
                {
                    _FirstSetDisabled = false;
                }
                else if (value)
                {
                    // The backup is taken only once, so every later re-enable restores these same
                    // saved values, whatever the colors were just before a later disable.
                    if (!_ColorHaveBackup)
                    {
                        this._MouseDownBackup = this.FlatAppearance.MouseDownBackColor;
                        this._MouseOverBackup = this.FlatAppearance.MouseOverBackColor;
                        this._BackBackup = this.BackColor;
                        this._ForeBackup = this.ForeColor;
                        this._ColorHaveBackup = true;
                    }
                    // Hover and press colors also become DisabledBackColor, so the flat button
                    // shows no feedback while disabled; a null ImageDisabled clears the image.
                    this.FlatAppearance.MouseDownBackColor = DisabledBackColor;
                    this.FlatAppearance.MouseOverBackColor = DisabledBackColor;
                    this.BackColor = DisabledBackColor;
                    this.ForeColor = DisabledForeColor;
                    this.Image = ImageDisabled;
                }
                else if (_ColorHaveBackup)
                {
                    // Re-enabling restores the colors saved at that first disable; a null
                    // ImageEnabled leaves the button without an image. A button never disabled
                    // keeps its colors and image.
                    this.FlatAppearance.MouseDownBackColor = this._MouseDownBackup;
                    this.FlatAppearance.MouseOverBackColor = this._MouseOverBackup;
                    this.BackColor = this._BackBackup;
                    this.ForeColor = this._ForeBackup;
                    this.Image = ImageEnabled;
                }
            }
        }

        /// <summary>
        /// 圓角的圓半徑
        /// </summary>
        [DescriptionAttribute("圓角的圓半徑")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(int))]
        public int Radius { get; set; } = 16;

        /// <summary>
        /// 外框顏色
        /// </summary>
        [DescriptionAttribute("外框顏色")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(Color))]
        public Color FrameColor { get; set; } = Color.Black;

        /// <summary>
        /// 外框線寬
        /// </summary>
        [DescriptionAttribute("外框線寬")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(int))]

        public int FrameSize { get; set; } = 2;

        /// <summary>
        /// 外觀模式(Base以外模式，預覽結果可能有誤差情形)
        /// </summary>
        [DescriptionAttribute("外觀模式(Base以外模式，預覽結果可能有誤差情形)")]
        [CategoryAttribute("Special")]
        [DefaultValue(RoundButton.RoundButtonStyle.Base)]
        public RoundButtonStyle Mode { get; set; } = RoundButtonStyle.Base;

        /// <summary>
        /// 圖片比例
        /// </summary>
        [DescriptionAttribute("圖片比例")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(uint))]
        public uint ImageScale { get; set; } = 100;

        /// <summary>
        /// 右側圖片比例
        /// </summary>
        [DescriptionAttribute("右側圖片比例")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(uint))]
        public uint RadioImageScale { get; set; } = 100;

        /// <summary>
        /// Radio Image Margin
        /// </summary>
        [DescriptionAttribute("Radio Image Margin")]
        [CategoryAttribute("Mode3")]
        [DefaultValue(typeof(Point))]
        public int RadioImageMargin { get; set; } = 4;

        /// <summary>
        /// Radio Checked
        /// </summary>
        [DescriptionAttribute("Radio Checked")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(bool))]
        public bool RadioChecked { get; set; } = false;

        /// <summary>
        /// Disabled Background Color
        /// </summary>
        [DescriptionAttribute("Disabled Background Color")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(Color))]
        public Color DisabledBackColor { get; set; } = Color.Black;

        /// <summary>
        /// Disabled Fore Color
        /// </summary>
        [DescriptionAttribute("Disabled Fore Color")]
        [CategoryAttribute("Special")]
        [DefaultValue(typeof(Color))]
        public Color DisabledForeColor { get; set; } = Color.Black;
        #endregion

        #region 內部變數
        /// <summary>
        /// Value behind Disabled, kept apart from Enabled so the control can still get mouse events
        /// and focus.
        /// </summary>
        protected bool _Disabled = false;           // Enabled 屬性備份
        /// <summary>
        /// Cleared by the first Disabled write, which skips recoloring.
        /// </summary>
        protected bool _FirstSetDisabled = true;    // 第一次設定時將忽略
        /// <summary>
        /// Set once the four colors below hold the state from before the first recoloring disable;
        /// nothing shown resets it.
        /// </summary>
        protected bool _ColorHaveBackup = false;    // 背景色已有備份記憶體
        protected Color _MouseDownBackup;           // 按下滑鼠時背景色記憶體
        protected Color _MouseOverBackup;           // 滑鼠移到物件上背景色記憶體
        protected Color _BackBackup;                // 背景色記憶體
        protected Color _ForeBackup;                // Disabled時字體色記憶體
        #endregion

        #region 內部元件
        /// <summary>
        /// Set by the mouse overrides: 2 on enter, 3 on press, 4 on release, 5 on leave; 5 is also
        /// the starting value.
        /// </summary>
        private int MouseStatus = 5;
        #endregion

        /// <summary>  
        /// Required designer variable.  
        /// </summary>  
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Flat style with a zero border leaves the painted rounded outline as the only frame.
        /// </summary>
        public RoundButton()
        {
            InitializeComponent();
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;

        }
        /// <summary>
        /// Registers the button with the given container; unlike the parameterless constructor, it
        /// leaves FlatStyle and the border size at their Button defaults.
        /// </summary>
        public RoundButton(System.ComponentModel.IContainer container)
        {
            ///  
            /// Required for Windows.Forms Class Composition Designer support  
            ///  
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// While Disabled is true, no Click event is raised.
        /// </summary>
        protected override void OnClick( EventArgs e)
        {
            if (_Disabled)
            { }
            else
                base.OnClick(e);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            MouseStatus = 2;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseStatus = 5;
        }
        protected override void OnMouseUp( MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            MouseStatus = 4;
        }
        protected override void OnMouseDown( MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MouseStatus = 3;
        }

        /// <summary>
        /// Painting happens in two stages: Mode chooses the content, then the rounded clip region
        /// and outline are applied on top.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e)
        {
            #region 設定
            // DoubleBuffered is on only while this paint runs and is switched off again at its
            // end.
            this.DoubleBuffered = true;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias; // 畫筆自動反鋸齒化 ( Pen )


            // CustomLocation falls to default and gets no base painting, so only the outline below
            // is drawn.
            switch (Mode)
            {
                case RoundButtonStyle.Base:
                    base.OnPaint(e);
                    break;
                case RoundButtonStyle.Two_Image:
                    base.OnPaint(e);

                    // The image for the current RadioChecked state must be set; otherwise nothing
                    // is drawn beyond the base button.
                    if ((RadioChecked && RadioOnImage != null) || (!RadioChecked && RadioOffImage != null))
                    {
                        // 設定繪圖所需參數
                        var _width = RadioChecked ? RadioOnImage.Width : RadioOffImage.Width;
                        var _height = RadioChecked ? RadioOnImage.Height : RadioOffImage.Height;
                        // The image is right-aligned using RadioImageMargin and centered
                        // vertically: for a 200x40 button, a 24x24 image and a margin of 4, it
                        // goes at (172, 8).
                        var _x = this.Width - _width - RadioImageMargin;
                        // The bitmap is resized by RadioImageScale percent, but its place is
                        // computed from the unscaled size: at 50, a 24x24 image becomes 12x12 and
                        // is drawn unscaled from the top-left corner of that 24x24 place.
                        var _y = ((this.Height / 2) - (_height / 2));

                        // 繪製圖片
                        if (RadioChecked)
                            using (Bitmap RadioImage = new Bitmap(RadioOnImage, new Size((int)(_width * RadioImageScale / 100), (int)(_height * RadioImageScale / 100))))
                                e.Graphics.DrawImageUnscaled(RadioImage, new Rectangle(_x, _y, _width, _height));
                        else
                            using (Bitmap RadioImage = new Bitmap(RadioOffImage, new Size((int)(_width * RadioImageScale / 100), (int)(_height * RadioImageScale / 100))))
                                e.Graphics.DrawImageUnscaled(RadioImage, new Rectangle(_x, _y, _width, _height));
                    }
                    break;
                default:
                    break;
            }


            #endregion
            #region 繪製外框
            // The path follows ClientRectangle with Radius corners; it is disposed after drawing,
            // while the Region built from it stays on the control.
            using (GraphicsPath gpath = RoundedRect(this.ClientRectangle, this.Radius))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Setting Region limits the window's drawing and mouse hit-testing to the rounded
                // shape, so the parent shows through outside the corner arcs.
                this.Region = new Region(gpath);
                // The outline takes FrameColor, and its width is FrameSize + 1, so a zero frame
                // size still draws a 1-pixel outline.
                using (Pen FramePen = new Pen(this.FrameColor, this.FrameSize + 1) { Alignment = PenAlignment.Center })
                {
                    e.Graphics.DrawPath(FramePen, gpath);
                }
            }
            #endregion
            #region 還原設定
            this.DoubleBuffered = false;
            #endregion
        }

        /// <summary>
        /// Builds a closed rounded outline from Radius out of explicit arc and line segments,
        /// starting with the top-left arc (180 degrees, sweeping 90) and going clockwise.
        /// </summary>
        private GraphicsPath GetRoundPath(RectangleF Rect)
        {
            float r2 = Radius * 2f;

            GraphicsPath GraphPath = new GraphicsPath();

            GraphPath.AddArc(Rect.X, Rect.Y, r2, r2, 180, 90);
            GraphPath.AddLine(Rect.X + Radius, Rect.Y, Rect.Width - Radius, Rect.Y);
            GraphPath.AddArc(Rect.X + Rect.Width - r2, Rect.Y, r2, r2, 270, 90);
            GraphPath.AddLine(Rect.Width, Rect.Y + Radius, Rect.Width, Rect.Height - Radius);
            GraphPath.AddArc(Rect.X + Rect.Width - r2, Rect.Y + Rect.Height - r2, r2, r2, 0, 90);
            GraphPath.AddLine(Rect.X + Rect.Width - Radius, Rect.Y + Rect.Height, Rect.X + Radius, Rect.Y + Rect.Height);
            GraphPath.AddArc(Rect.X, Rect.Y + Rect.Height - r2, r2, r2, 90, 90);
            GraphPath.AddLine(Rect.X, Rect.Height - Radius, Rect.X, Rect.Y + Radius);
            GraphPath.CloseFigure();
            return GraphPath;
        }

        /// <summary>
        /// Moves one arc of diameter 2 * radius from corner to corner; GraphicsPath joins
        /// consecutive arcs with straight lines, and CloseFigure adds the left edge. For bounds
        /// (0,0,100,40) and radius 16, the arcs sit at X 0 and 68 and at Y 0 and 8. The caller owns
        /// the returned path.
        /// </summary>
        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

            // With radius 0 the arcs would have no size, so a plain rectangle is returned instead.
            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // top left arc  
            path.AddArc(arc, 180, 90);

            // top right arc  
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc  
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }


        /// <summary>  
        /// Clean up any resources being used.  
        /// </summary>  
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container before the Button itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code  

        /// <summary>  
        /// Required method for Designer support - do not modify  
        /// the contents of this method with the code editor.  
        /// </summary>  
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        #endregion

        /// <summary>
        /// OnPaint reads this through Mode, and each value selects a branch of its switch.
        /// </summary>
        public enum RoundButtonStyle
        {
            /// <summary>
            /// 一般異形按鈕(預設含顏色的異形，或原始微軟按鈕弧角 / 製作方式:4個角都加半徑)
            /// </summary>
            Base = 0,
            /// <summary>
            /// 兩圖片按鈕 (Ex.選單上含有未知與已知兩情形圖，常規性切換)
            /// </summary>
            Two_Image = 1,
            /// <summary>
            /// 弧角顯示切換按鈕 (Ex. 弧形下拉而非按下後彈跳視窗提示，限制一定弧角量與改變CheckBox樣式功能)
            /// </summary>
            CustomLocation = 2,
        }
    }
}
