using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CustomControl
{
    /// <summary>
    /// 等待用進度條
    /// </summary>
    public class PanelProgressBar : System.Windows.Forms.Panel
    {
        #region 外顯屬性

        /// <summary>
        /// 計時器間隔時間
        /// </summary>
        [Description("計時器間隔時間")]
        [Category("進度條")]
        [DefaultValue(typeof(int))]
        public int Interval { get; set; } = 100;

        /// <summary>
        /// 游離區塊量長度 (物件寬除以此值)
        /// </summary>
        [Description("游離區塊量長度 (物件寬除以此值)")]
        [Category("進度條")]
        [DefaultValue(typeof(int))]
        public int MoveLength { get; set; } = 5;

        /// <summary>
        /// 游離區塊顏色
        /// </summary>
        [Description("游離區塊顏色")]
        [Category("進度條")]
        [DefaultValue(typeof(Color))]
        public Color MoveColor { get; set; } = Color.FromArgb(0, 128, 255);
        #endregion

        #region 內部變數
        private readonly Timer _Timer;      // 進度條使用
        /// <summary>
        /// Next slot to draw; once it reaches MoveLength the block wraps to slot 0 and this resets
        /// to 1.
        /// </summary>
        private int _Loop = 1;              // 進度條使用
        #endregion



        /// <summary>  
        /// Required designer variable.  
        /// </summary>  
        private System.ComponentModel.IContainer components = null;

        public PanelProgressBar()
        {
            // Interval is copied into the timer below and again at each RunAnimation. The timer
            // belongs to components, so disposing the control stops it.
            InitializeComponent();

            // 初始進度條用計時器
            _Timer = new Timer(this.components) { Interval = this.Interval };
            _Timer.Tick += Timer_Tick;
        }
        public PanelProgressBar(System.ComponentModel.IContainer container)
        {
            ///  
            /// Required for Windows.Forms Class Composition Designer support  
            ///  
            container.Add(this);

            InitializeComponent();

            // 初始進度條用計時器
            _Timer = new Timer(this.components) { Interval = this.Interval };
            _Timer.Tick += Timer_Tick;
        }

        #region 包含外部使用方式
        /// <summary>
        /// 開始等待指示
        /// </summary>
        public void RunAnimation()
        {
            // Restarts from slot 1 and shows the panel; StopAnimation hides nothing and leaves the
            // last frame drawn.
            _Loop = 1;
            this.Visible = true;
            _Timer.Interval = this.Interval;
            _Timer.Start();
        }

        /// <summary>
        /// 停止等待指引
        /// </summary>
        public void StopAnimation()
        {
            _Timer.Stop();
        }
        #endregion


        /// <summary>
        /// 等待用指引
        /// </summary>
        /// <note>唯View模式 Graphics作用並非於畫格於外觀呈現</note>
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // MoveLength must be positive, or the divisions below throw. Example: Width 200 and
            // MoveLength 5 give a 39-pixel block at x 41, 81, 121, 161, then 1, repeating.
            if (_Loop >= this.MoveLength)
            {
                // Drawing goes straight to the screen rather than through OnPaint, so a repaint
                // wipes it until the next tick.
                using (Graphics g = this.CreateGraphics())
                using (SolidBrush Back = new SolidBrush(Color.FromArgb(91, 91, 91)), Block = new SolidBrush(MoveColor))
                using (Pen Frame = new Pen(Color.FromArgb(27, 27, 27), 2))
                {
                    // Background and frame are repainted on every tick to erase the previous
                    // block.
                    g.FillRectangle(Back, new Rectangle(0, 0, this.Width, this.Height));
                    g.DrawRectangle(Frame, new Rectangle(0, 0, this.Width, this.Height));
                    g.FillRectangle(Block, new Rectangle(1, 1, (this.Width / MoveLength) - 1, this.Height - 2));
                }
                _Loop = 1;
            }
            else
            {
                using (Graphics g = this.CreateGraphics())
                using (SolidBrush Back = new SolidBrush(Color.FromArgb(91, 91, 91)), Block = new SolidBrush(MoveColor))
                using (Pen Frame = new Pen(Color.FromArgb(27, 27, 27), 2))
                {
                    g.FillRectangle(Back, new Rectangle(0, 0, this.Width, this.Height));
                    g.DrawRectangle(Frame, new Rectangle(0, 0, this.Width, this.Height));
                    g.FillRectangle(Block, new Rectangle((1 + _Loop * this.Width / MoveLength), 1, (this.Width / MoveLength) - 1, this.Height - 2));
                }
                _Loop++;
            }
        }

        /// <summary>  
        /// Clean up any resources being used.  
        /// </summary>  
        protected override void Dispose(bool disposing)
        {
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

    }
}
