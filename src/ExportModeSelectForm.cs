/*
 * Builds a fixed-size dialog in code: the constructor lays out two radio buttons and OK/Cancel,
 * then preselects an option from the saved export_mode. Only the OK handler writes the setting
 * back, so Cancel or closing the window leaves it as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeNor
{
    /// <summary>
    /// Export options: the error list is exported as text with tabs or as CSV. The choice is
    /// kept in UISetting.ini [TorbeNor] export_mode ("txt" or "csv").
    /// </summary>
    public partial class ExportModeSelectForm : Form
    {
        public RadioButton radioButton1 = new RadioButton();
        public RadioButton radioButton2 = new RadioButton();
        public Button button1 = new Button();
        public Button button2 = new Button();

        public ExportModeSelectForm()
        {
            this.radioButton1.SetBounds(20, 16, 200, 24);
            this.radioButton1.Text = "文本（制表符分隔）";
            this.radioButton2.SetBounds(20, 44, 200, 24);
            this.radioButton2.Text = "CSV（逗号分隔）";
            this.button1.SetBounds(60, 80, 75, 28);
            this.button1.Text = "确  定";
            // button1 has no DialogResult, so its handler closes the form itself after saving. As
            // AcceptButton it also runs on Enter.
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.SetBounds(145, 80, 75, 28);
            this.button2.Text = "取  消";
            // Cancel closes the dialog through DialogResult alone, with no handler, so nothing is
            // written.
            this.button2.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { radioButton1, radioButton2, button1, button2 });
            this.AcceptButton = this.button1;
            this.CancelButton = this.button2;
            this.ClientSize = new Size(240, 120);
            this.Font = new Font("微软雅黑", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "导出选项";

            // Any value read other than exactly "csv" (the comparison is case-sensitive) selects
            // the tab-separated option.
            this.radioButton2.Checked = IniFile.IniReadValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", "export_mode") == "csv";
            // Set explicitly so that exactly one option is checked before the form is first shown.
            this.radioButton1.Checked = !this.radioButton2.Checked;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // This writes on every OK, even when the choice has not changed.
            IniFile.IniWriteValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", "export_mode", this.radioButton2.Checked ? "csv" : "txt");
            this.Close();
        }
    }
}
