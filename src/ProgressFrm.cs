/*
 * Lays out a progress window and polls its own bar every 100 ms with a Windows Forms timer,
 * closing itself once Value reaches Maximum. Its labels and buttons are public fields, so other
 * code fills and wires them. Completion is detected only by this polling, so whoever moves the bar
 * never has to close the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeNor
{
    /// <summary>
    /// Progress of a run over the document's sentences. Workers move progressBar1 on; the window
    /// closes itself once the bar is full (at once when there is nothing to do).
    /// </summary>
    public partial class ProgressFrm : Form
    {
        public ProgressBar progressBar1 = new ProgressBar();
        public Label label1 = new Label();
        public Label label3 = new Label();
        public Label label4 = new Label();
        public Label labelInfo = new Label();
        public Button skinButton1 = new Button();
        public Button skinButton2 = new Button();
        /// <summary>
        /// This is a Windows Forms timer, so its ticks run on the form's UI thread and can call
        /// Close directly.
        /// </summary>
        private Timer timer1 = new Timer();

        public ProgressFrm(int maximum, bool topMost)
        {
            // A negative maximum throws ArgumentOutOfRangeException from the ProgressBar.
            this.progressBar1.Maximum = maximum;
            this.progressBar1.SetBounds(12, 40, 360, 23);
            this.label4.SetBounds(12, 12, 120, 20);
            this.label1.SetBounds(140, 12, 60, 20);
            this.label3.SetBounds(210, 12, 160, 20);
            this.labelInfo.SetBounds(12, 70, 360, 20);
            this.skinButton1.SetBounds(210, 96, 75, 26);
            this.skinButton1.Text = "暂停";
            this.skinButton2.SetBounds(297, 96, 75, 26);
            this.skinButton2.Text = "取消";
            this.Controls.AddRange(new Control[] { progressBar1, label1, label3, label4, labelInfo, skinButton1, skinButton2 });
            this.ClientSize = new Size(384, 130);
            this.Font = new Font("微软雅黑", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = topMost;
            this.Text = "进度";
            this.timer1.Interval = 100;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // The timer starts in the constructor, so with maximum 0 the bar is full from the
            // beginning (0 >= 0) and the first tick closes the window.
            this.timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (this.progressBar1.Value >= this.progressBar1.Maximum)
            {
                // The timer is stopped first so that no later tick repeats this check after the
                // form has closed.
                this.timer1.Stop();
                this.Close();
            }
        }
    }
}
