/*
 * A small semi-transparent, always-on-top notice window pinned to the bottom-right of the working
 * area. Assigning Text shows it with that text, and a one-second timer hides it a few ticks later.
 */
namespace mimelia {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    public class LoadingFrm : Form {
        
        private int showtimes = 0;
        
        private IContainer components = null;
        
        public Label label1;
        
        private Timer timer1;
        
        public LoadingFrm() {
            this.InitializeComponent();
            this.timer1.Interval = 1000;
            timer1.Start();
        }
        
        /// <summary>
        /// 显示的适合位置
        /// </summary>
        private void LoadingFrm_VisibleChanged(object sender, System.EventArgs e) {
            // Runs on every show or hide, so the window sits flush with the bottom-right corner of
            // the working area of its current screen.
            this.Top = (System.Windows.Forms.Screen.GetWorkingArea(this).Bottom - this.Height);
            this.Left = (System.Windows.Forms.Screen.GetWorkingArea(this).Right - this.Width);
        }

        private void LoadingFrm_TextChanged(object sender, System.EventArgs e) {
            this.Visible = true;
                                // Line breaks are dropped so the auto-sized label stays on one
                                // line. Resetting the counter restarts the countdown whenever new
                                // text arrives.
                                this.label1.Text = this.Text.Replace("\r\n", "");
            this.showtimes = 0;
        }
        
        /// <summary>
        /// 定时关闭
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e) {
            // After a reset to 0, the ticks raise the counter to 1, 2 and 3, and the fourth tick
            // hides the form, so it stays up for about three to four seconds. The timer keeps
            // ticking while the form is hidden.
            if (!(this.showtimes < 3)) {
                this.Visible = false;
                this.showtimes = 0;
            }
            this.showtimes = (this.showtimes + 1);
        }
        
        private void LoadingFrm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            timer1.Stop();
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "正在获取...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LoadingFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(173, 26);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LoadingFrm";
            this.Opacity = 0.8;
            this.ShowInTaskbar = false;
            this.Text = "正在获取...";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.VisibleChanged += new System.EventHandler(this.LoadingFrm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoadingFrm_FormClosing);
            this.TextChanged += new System.EventHandler(this.LoadingFrm_TextChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
