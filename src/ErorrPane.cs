/*
 * Shows the checker's findings as a table in a hosted browser page and ties each row back to the
 * document. RefreshErrorTab builds row markup in one of two ways: from the document's TermCorrect
 * bookmarks and the custom properties stored under their names, or, in fast mode, from the
 * ribbon's correct_result pairs. Rows that share a word and suggestion are merged into one row
 * with a count. It then waits for errorpane.html to load, swaps the rows into the page, and fills
 * in the per-type totals and color dots. Page script calls ErrorTableRowClick through
 * window.external, and the export button reads the same table back out of the page.
 */
using TorbeNor.Properties;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;

namespace TorbeNor
{
    public partial class ErorrPane : UserControl
    {
        public ErorrPane()
        {
            InitializeComponent();
            // Exposing the control to page script lets row markup call
            // window.external.ErrorTableRowClick. This relies on the class being ComVisible.
            this.webBrowser1.ObjectForScripting = this;
            this.webBrowser1.Navigate(Globals.ThisAddIn.Addin_path + "errorpane.html");
            // Navigate returns before the page has loaded, so this first refresh relies on the
            // wait loop inside RefreshErrorTab to find the table element.
            RefreshErrorTab();
        }
        /// <summary>
        /// Escapes &amp;, &lt;, &gt; and the double quote before text goes into row markup that is
        /// later reparsed as XML.
        /// </summary>
        private string ReplaceSpecialXmlWords(string xml_str)
        {
            // The ampersand is replaced first, so the ampersands in the entities added after it
            // are not escaped a second time.
            return xml_str.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
        private void ErorrPane_Paint(object sender, PaintEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the whole table and the totals each time it is called. In fast mode with no
        /// correct_result, it returns without touching the page.
        /// </summary>
        public void RefreshErrorTab()
        {
            string html = "";
            int error_count = 0;
            int alert_count = 0;
            int sensitive_count = 0;
            if (Globals.ThisAddIn.IsFastCorrectMode() == false)
            {
                // The progress total counts every bookmark, including ones that are not
                // TermCorrect or have no stored property, since each loop pass advances the bar.
                int total_value = Globals.ThisAddIn.Application.ActiveDocument.Bookmarks.Count;
                ExportProgressForm form = new ExportProgressForm(total_value);
                form.Show();
                foreach (Bookmark item in Globals.ThisAddIn.Application.ActiveDocument.Bookmarks)
                {
                    if (item.Name.Contains("TermCorrect"))
                    {
                        // A bookmark without a stored property is skipped. The stored value is
                        // split on commas, with field 1 as the suggestion and field 3 as the type.
                        if (Globals.Ribbons.Ribbon1.GetDocCustomProperty(item.Name) != "")
                        {
                            string[] cell_array = Regex.Split(Globals.Ribbons.Ribbon1.GetDocCustomProperty(item.Name), ",");
                            string suggestion = cell_array[1];
                            string error_type = cell_array[3];
                            // Each occurrence is counted, merged or not. Types other than these
                            // three still get a row but add to no total.
                            if (error_type == "错词")
                            {
                                error_count += 1;
                            }
                            else if (error_type == "疑词")
                            {
                                alert_count += 1;
                            }
                            else if (error_type == "敏感词")
                            {
                                sensitive_count += 1;
                            }
                            if (html.Length > 0)
                            {
                                // The rows gathered so far are reparsed under a wrapper root so an
                                // earlier row with the same word and suggestion can be found by
                                // its MD5 id.
                                XmlDocument xml_doc = new XmlDocument();
                                xml_doc.LoadXml("<config>" + html + "</config>");
                                XmlNode same_item_xml = xml_doc.SelectSingleNode("/config/tr/td[@id='" + Globals.ThisAddIn.GetMD5(item.Range.Text + "_" + suggestion) + "']");
                                if (same_item_xml != null)
                                {
                                    // Cuts the word off the front and strips the parentheses to
                                    // leave the count. "abc(3)" gives "3" and becomes 4, while
                                    // "abc" gives "" and becomes 2.
                                    string same_item_count = same_item_xml.InnerText.Substring(item.Range.Text.Length).Replace("(", "").Replace(")", "");
                                    if (same_item_count != "")
                                    {
                                        int tmp_count = int.Parse(same_item_count) + 1;
                                        same_item_count = tmp_count.ToString();
                                    }
                                    else
                                    {
                                        same_item_count = "2";
                                    }
                                    // The onmouseup handler sits on the row, the id cell's parent.
                                    // The substring takes the text between the quotes of
                                    // "ErrorTableRowClick('...')": it starts two characters after
                                    // the opening parenthesis and ends one before the closing one.
                                    XmlElement same_item_cell = (XmlElement)same_item_xml.ParentNode;
                                    string event_onmouseup = same_item_cell.Attributes["onmouseup"].Value.Substring(same_item_cell.Attributes["onmouseup"].Value.IndexOf('(') + 2, same_item_cell.Attributes["onmouseup"].Value.IndexOf(')') - same_item_cell.Attributes["onmouseup"].Value.IndexOf('(') - 3);
                                    // The bookmark names join with underscores, such as
                                    // "TermCorrect1" becoming "TermCorrect1_TermCorrect5".
                                    // ErrorTableRowClick splits on that same character.
                                    event_onmouseup = event_onmouseup + "_" + item.Name;
                                    same_item_cell.SetAttribute("onmouseup", "window.external.ErrorTableRowClick('" + event_onmouseup + "')");
                                    
                                    // The cell is rewritten as the escaped word followed by the
                                    // new count, such as "abc(2)", which the next duplicate parses
                                    // again.
                                    same_item_xml.InnerXml = ReplaceSpecialXmlWords(item.Range.Text) + "(" + same_item_count +")";
                                    // The wrapper tags are stripped so html holds bare rows again
                                    // for the next append or reparse.
                                    html = xml_doc.InnerXml.Replace("<config>", "").Replace("</config>", "");
                                }
                                else
                                {
                                    // A new row fills the template placeholders. The bookmark name
                                    // goes in unescaped as the row's click id.
                                    html += Environment.NewLine + Resource.error_item.Replace("error_type", error_type).Replace("error_word", ReplaceSpecialXmlWords(item.Range.Text)).Replace("suggestion", ReplaceSpecialXmlWords(suggestion)).Replace("error_id", ReplaceSpecialXmlWords(Globals.ThisAddIn.GetMD5(item.Range.Text + "_" + suggestion))).Replace("contrl_id", item.Name);
                                }
                            }
                            else
                            {
                                // For the first row there is nothing to merge with, so the
                                // template is appended without parsing.
                                html += Environment.NewLine + Resource.error_item.Replace("error_type", error_type).Replace("error_word", ReplaceSpecialXmlWords(item.Range.Text)).Replace("suggestion", ReplaceSpecialXmlWords(suggestion)).Replace("error_id", ReplaceSpecialXmlWords(Globals.ThisAddIn.GetMD5(item.Range.Text + "_" + suggestion))).Replace("contrl_id", item.Name);
                            }
                        }

                    }
                    // Pumping messages keeps the progress form responsive. Closing it makes
                    // Visible false and ends the scan early, and the rows gathered so far are
                    // still shown.
                    System.Windows.Forms.Application.DoEvents();
                    if (form.Visible == false)
                    {
                        break;
                    }
                    else
                    {
                        form.progressBar1.Value = form.progressBar1.Value + 1;
                        // Integer division truncates, so a value of 3 out of a maximum of 8 shows
                        // "37%".
                        form.label1.Text = (form.progressBar1.Value * 100 / form.progressBar1.Maximum).ToString() + "%";
                    }

                }
                // This spins until the navigated page has built its table element.
                while (this.webBrowser1.Document.GetElementById("error_talbe") == null)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                try
                {
                    // The table is replaced as a whole. The wait loop on later refreshes and the
                    // export both find it by the id "error_talbe", so Resource.error_table has to
                    // keep that id.
                    this.webBrowser1.Document.GetElementById("error_talbe").OuterHtml = Resource.error_table + html + "</table>";
                    this.webBrowser1.Document.GetElementById("all_error_count").InnerText = "错词" + error_count.ToString() + "处";
                    this.webBrowser1.Document.GetElementById("all_alert_count").InnerText = "疑问词" + alert_count.ToString() + "处";
                    this.webBrowser1.Document.GetElementById("all_sentive_count").InnerText = "敏感词" + sensitive_count.ToString() + "处";
                    // The color value's name loses its "wd" and is used as a CSS color. A name
                    // such as wdRed becomes Red, and Pink becomes Violet.
                    this.webBrowser1.Document.GetElementById("error_box").Style = "width:8px; height: 8px;float:left;margin-top:7px; margin-left:10px;border-radius:4px;background-color:" + Globals.Ribbons.Ribbon1.error_color.ToString().Replace("wd", "").Replace("Pink","Violet");
                    this.webBrowser1.Document.GetElementById("alert_box").Style = "width:8px; height: 8px;float:left;margin-top:7px; margin-left:10px;border-radius:4px;background-color:" + Globals.Ribbons.Ribbon1.alert_color.ToString().Replace("wd", "").Replace("Pink", "Violet");
                    this.webBrowser1.Document.GetElementById("sensitive_box").Style = "width:8px; height: 8px;float:left;margin-top:7px; margin-left:10px;border-radius:4px;background-color:" + Globals.Ribbons.Ribbon1.sensitive_color.ToString().Replace("wd", "").Replace("Pink", "Violet");

                }
                catch (Exception ex)
                {
                    // Any failure while filling the page is shown in a message box, and then the
                    // progress form still closes.
                    MessageBox.Show(ex.Message);
                }
                if (form != null)
                {
                    form.Close();
                }
            }
            else
            {
                if (Globals.Ribbons.Ribbon1.correct_result != null)
                {
                    // In fast mode the progress total is the number of result pairs, with one step
                    // per pair.
                    ExportProgressForm form = new ExportProgressForm(Globals.Ribbons.Ribbon1.correct_result.Count);
                    form.Show();
                    XmlDocument xml_doc = new XmlDocument();
                    foreach (KeyValuePair<string, string> item in Globals.Ribbons.Ribbon1.correct_result)
                    {
                        // Each value is split twice. Commas give the suggestion in field 1 and the
                        // type in field 3, while "@#@" gives the checked word in field 1.
                        string[] cell_array = Regex.Split(item.Value, ",");
                        string[] error_paral_cell_array = Regex.Split(item.Value, "@#@");
                        // A value without "@#@" closes the progress form and leaves the page as it
                        // was, discarding the rows built so far.
                        if (error_paral_cell_array.Count() < 2)
                        {
                            form.Close();
                            return;
                        }
                        string error_word = error_paral_cell_array[1];
                        string suggestion = cell_array[1];
                        string error_type = cell_array[3];
                        if (error_type == "错词")
                        {
                            error_count += 1;
                        }
                        else if (error_type == "疑词")
                        {
                            alert_count += 1;
                        }
                        else if (error_type == "敏感词")
                        {
                            sensitive_count += 1;
                        }
                        if (html.Length > 0)
                        {
                            // This reuses one XmlDocument, since LoadXml replaces its content on
                            // each pass.
                            xml_doc.LoadXml("<config>" + html + "</config>");
                            XmlNode same_item_xml = xml_doc.SelectSingleNode("/config/tr/td[@id='" + Globals.ThisAddIn.GetMD5(error_word + "_" + suggestion) + "']");
                            if (same_item_xml != null)
                            {
                                // The count is taken from the cell text after the word, the same
                                // way as in the bookmark branch.
                                string same_item_count = same_item_xml.InnerText.Substring(error_word.Length).Replace("(", "").Replace(")", "");
                                if (same_item_count != "")
                                {
                                    int tmp_count = int.Parse(same_item_count) + 1;
                                    same_item_count = tmp_count.ToString();
                                }
                                else
                                {
                                    same_item_count = "2";
                                }
                                XmlElement same_item_cell = (XmlElement)same_item_xml.ParentNode;
                                string event_onmouseup = same_item_cell.Attributes["onmouseup"].Value.Substring(same_item_cell.Attributes["onmouseup"].Value.IndexOf('(') + 2, same_item_cell.Attributes["onmouseup"].Value.IndexOf(')') - same_item_cell.Attributes["onmouseup"].Value.IndexOf('(') - 3);
                                // Fast-mode rows carry no bookmark name, so merging only adds an
                                // empty segment, and ErrorTableRowClick skips empty names.
                                event_onmouseup = event_onmouseup + "_";
                                same_item_cell.SetAttribute("onmouseup", "window.external.ErrorTableRowClick('" + event_onmouseup + "')");

                                same_item_xml.InnerXml = ReplaceSpecialXmlWords(error_word) + "(" + same_item_count + ")";
                                html = xml_doc.InnerXml.Replace("<config>", "").Replace("</config>", "");
                            }
                            else
                            {
                                // The click id is left empty, so clicking a fast-mode row selects
                                // nothing.
                                html += Environment.NewLine + Resource.error_item.Replace("error_type", error_type).Replace("error_word", ReplaceSpecialXmlWords(error_word)).Replace("suggestion", ReplaceSpecialXmlWords(suggestion)).Replace("error_id", ReplaceSpecialXmlWords(Globals.ThisAddIn.GetMD5(error_word + "_" + suggestion))).Replace("contrl_id", "");
                            }
                        }
                        else
                        {
                            html += Environment.NewLine + Resource.error_item.Replace("error_type", error_type).Replace("error_word", ReplaceSpecialXmlWords(error_word)).Replace("suggestion", ReplaceSpecialXmlWords(suggestion)).Replace("error_id", ReplaceSpecialXmlWords(Globals.ThisAddIn.GetMD5(error_word + "_" + suggestion))).Replace("contrl_id", "");
                        }
                        // Unlike the bookmark branch, this checks for a closed form before pumping
                        // messages, so a close is noticed one pair later.
                        if (form.Visible == false)
                        {
                            break;
                        }
                        else
                        {
                            form.progressBar1.Value = form.progressBar1.Value + 1;
                            form.label1.Text = (form.progressBar1.Value * 100 / form.progressBar1.Maximum).ToString() + "%";
                        }
                        System.Windows.Forms.Application.DoEvents();
                    }
                    while (this.webBrowser1.Document.GetElementById("error_talbe") == null)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    try
                    {
                        this.webBrowser1.Document.GetElementById("error_talbe").OuterHtml = Resource.error_table + html + "</table>";
                        this.webBrowser1.Document.GetElementById("all_error_count").InnerText = "错词" + error_count.ToString() + "处";
                        this.webBrowser1.Document.GetElementById("all_alert_count").InnerText = "疑问词" + alert_count.ToString() + "处";
                        this.webBrowser1.Document.GetElementById("all_sentive_count").InnerText = "敏感词" + sensitive_count.ToString() + "处";
                        this.webBrowser1.Document.GetElementById("error_box").Style = "width:8px; height: 8px;float:left;margin-top:7px; margin-left:10px;border-radius:4px;background-color:" + Globals.Ribbons.Ribbon1.error_color.ToString().Replace("wd", "").Replace("Pink", "Violet");
                        this.webBrowser1.Document.GetElementById("alert_box").Style = "width:8px; height: 8px;float:left;margin-top:7px; margin-left:10px;border-radius:4px;background-color:" + Globals.Ribbons.Ribbon1.alert_color.ToString().Replace("wd", "").Replace("Pink", "Violet");
                        this.webBrowser1.Document.GetElementById("sensitive_box").Style = "width:8px; height: 8px;float:left;margin-top:7px; margin-left:10px;border-radius:4px;background-color:" + Globals.Ribbons.Ribbon1.sensitive_color.ToString().Replace("wd", "").Replace("Pink", "Violet");

                    }
                    catch (Exception)
                    {
                        // Failures while filling the page are ignored in fast mode, and the
                        // progress form is then closed.
                        ;
                    }
                    if (form != null)
                    {
                        form.Close();
                    }

                }
            }
        }
        /// <summary>
        /// Opens the export option dialog modally. It serves both the context menu item and the 设置
        /// button, and the export handler reads the mode it saves from UISetting.ini.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ExportModeSelectForm form = new ExportModeSelectForm();
            form.ShowDialog();
        }
        /// <summary>
        /// Disposing the container releases the context menu created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The browser fills the area below a top strip holding the wide 导出 button, which runs the
        /// export, and the narrow 设置 button, which opens the options. Script shortcuts and the
        /// browser's own context menu are turned off so the pane's menu applies.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 52);
            this.webBrowser1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(17, 23);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(335, 508);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 26);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem1.Text = "导出选项";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 76.48515F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.51485F));
            this.tableLayoutPanel1.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button2, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(335, 37);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(54, 119, 251);
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(54, 119, 251);
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(10, 3);
            this.button1.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(243, 32);
            this.button1.TabIndex = 0;
            this.button1.Text = "导出";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.splitButton1_Click);
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Right;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button2.ForeColor = System.Drawing.Color.FromArgb(54, 119, 251);
            this.button2.Location = new System.Drawing.Point(259, 3);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(66, 32);
            this.button2.TabIndex = 1;
            this.button2.Text = "设置";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // ErorrPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = "ErorrPane";
            this.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.Size = new System.Drawing.Size(335, 560);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ErorrPane_Paint);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
