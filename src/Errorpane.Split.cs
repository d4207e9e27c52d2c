using TorbeNor.Properties;
using Microsoft.Office.Interop.Word;
using System.ComponentModel;

namespace TorbeNor
{
    partial class ErorrPane
    {
        private IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        /// <summary>
        /// The constructor makes the pane the page's script object, so page script reaches it
        /// through window.external.
        /// </summary>
        public System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
    }
}
