/*
 * Lays out a progress bar whose maximum is the step count, next to a percentage label that starts
 * at "0%". The form keeps no state and moves nothing itself: the caller advances progressBar1 and
 * label1 through the public fields.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TorbeNor
{
    /// <summary>
    /// Progress of the error list scan, one step per bookmark. Closing it stops the scan.
    /// </summary>
    public partial class ExportProgressForm : Form
    {
        public ProgressBar progressBar1 = new ProgressBar();
        public Label label1 = new Label();

        public ExportProgressForm(int total)
        {
            // A negative total throws ArgumentOutOfRangeException from the ProgressBar.
            this.progressBar1.Maximum = total;
            this.progressBar1.SetBounds(12, 12, 300, 23);
            this.label1.SetBounds(320, 14, 50, 20);
            this.label1.Text = "0%";
            this.Controls.AddRange(new Control[] { progressBar1, label1 });
            this.ClientSize = new Size(372, 47);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Text = "正在读取错误列表";
        }
    }
}
