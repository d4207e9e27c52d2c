using TorbeNor.Properties;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace TorbeNor
{
    [ComVisible(true)]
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

        /// <summary>
        /// A row's click: selects the error that the row's bookmark names. A merged row names
        /// several ("TermCorrect1_TermCorrect5"), and the first that still exists is taken; a
        /// fast-mode row names none and selects nothing.
        /// </summary>
        public void ErrorTableRowClick(string contrl_id)
        {
            Document doc = Globals.ThisAddIn.Application.ActiveDocument;
            foreach (string name in contrl_id.Split('_'))
            {
                if (name != "" && doc.Bookmarks.Exists(name))
                {
                    doc.Bookmarks[name].Range.Select();
                    return;
                }
            }
        }

        /// <summary>
        /// 导出: writes the listed rows (type, word with count, suggestion), one a line, beside the
        /// active document, tab separated or as CSV by the export option.
        /// </summary>
        private void splitButton1_Click(object sender, EventArgs e)
        {
            bool csv = IniFile.IniReadValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", "export_mode") == "csv";
            List<string> lines = new List<string>();
            foreach (HtmlElement row in this.webBrowser1.Document.GetElementById("error_talbe").GetElementsByTagName("tr"))
            {
                List<string> cells = new List<string>();
                foreach (HtmlElement cell in row.Children)
                {
                    cells.Add(cell.InnerText);
                }
                lines.Add(string.Join(csv ? "," : "\t", cells));
            }
            Document doc = Globals.ThisAddIn.Application.ActiveDocument;
            string path = Path.Combine(doc.Path, Path.GetFileNameWithoutExtension(doc.Name) + "_错误列表" + (csv ? ".csv" : ".txt"));
            File.WriteAllLines(path, lines, Encoding.UTF8);
            MessageBox.Show("错误列表已导出到：" + path, Globals.ThisAddIn.msgboxtitle);
        }
    }
}
