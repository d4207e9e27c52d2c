/*
 * Lets the user pick subject domains for the active Word document from a checkbox tree whose
 * top-level node Tags hold domain codes, and can also judge those domains automatically through a
 * cloud service. The constructor can replace the built-in nodes with a list from a web service or
 * from SCI.config. On load, the nodes matching the document's saved domains, or failing that the
 * ini file's, are checked. The hidden auto-judge button calls JudegDomainWeb_Mthread, which starts
 * worker threads that claim sentences through the shared mul_line counter and sum domain weights
 * under lockobject, then keeps the strongest domains. thread_exit marks the end of a run.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using static TorbeNor.Result;

namespace TorbeNor
{
    public partial class DomainFrm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Result of the last automatic judgement: "no" when the thread count could not be fetched,
        /// "不限领域" when no weights came back, otherwise domain codes joined by "|". It is static, so
        /// every instance shares it.
        /// </summary>
        public static string AutoJudegedDomains = "";
        /// <summary>
        /// Summed weight per domain code over all judged sentences; workers add to it under
        /// lockobject, and each run clears it first.
        /// </summary>
        public static Dictionary<string, double> AutoJudegedDomain2Freqs = new Dictionary<string, double>();
        /// <summary>
        /// Flags for AnimateWindow; this form uses AW_ACTIVE when shown and AW_HIDE when closing.
        /// </summary>
        public const int AW_HOR_POSITIVE = 0x00000001;
        public const int AW_HOR_NEGATIVE = 0x00000002;
        public const int AW_VER_POSITIVE = 0x00000004;
        public const int AW_VER_NEGATIVE = 0x00000008;
        public const int AW_CENTER = 0x00000010;
        public const int AW_HIDE = 0x00010000;
        public const int AW_ACTIVE = 0x00020000;
        public const int AW_SLIDE = 0x00040000;
        public const int AW_BLEND = 0x00080000;

        [DllImport("user32")]
        public static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);


        /// <summary>
        /// Recreated at the start of each run, before any worker starts; it guards mul_line, the
        /// Word sentence and selection calls, and the weight dictionary.
        /// </summary>
        private object lockobject;
        private int correct_sentences_num = 0;
        /// <summary>
        /// Index of the last sentence claimed by a worker; it is incremented before use, so the
        /// first claimed index is 1, matching Word's 1-based Sentences collection.
        /// </summary>
        private int mul_line = 0;
        private ProgressFrm ProgrsFrm;
        /// <summary>
        /// Set true when a run ends or fails; workers also stop claiming sentences once it is true.
        /// </summary>
        public bool thread_exit = false;

        /// <summary>
        /// Holds all sentences of the active document, not just the selection.
        /// </summary>
        private Microsoft.Office.Interop.Word.Sentences sel_sentence;
        DateTime start_time;
        

        public DomainFrm()
        {
            InitializeComponent();

            // Turns off, process-wide, the WinForms exception for touching a control from a thread
            // other than the one that created it.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

            // "1" loads domains from the web service and "2" loads them from SCI.config; any other
            // value keeps the 22 designer nodes tagged with letter codes.
            string sci_type = IniFile.IniReadValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", "sci_type");
            if (sci_type == "1")
            {
                // The reply is parsed as a JSON array of objects with name and id; each becomes a
                // top-level node with Text set to name and Tag set to id.
                string jsonStr = Globals.ThisAddIn.GetGeneralContent("http://203.0.113.10:8039/do?method=get_paper_classifcation", "GET");
                JavaScriptSerializer jss = new JavaScriptSerializer();
                List<Sci_Json> sciList = jss.Deserialize<List<Sci_Json>>(jsonStr);
                // Clearing only for a non-empty list keeps the built-in nodes when the service
                // returns an empty array.
                if (sciList.Count > 0)
                {
                    this.treeView1.Nodes.Clear();
                }
                foreach (Sci_Json sci in sciList)
                {
                    TreeNode node = new TreeNode(sci.name);
                    node.Tag = sci.id;
                    this.treeView1.Nodes.Add(node);
                }
            }
            else if (sci_type == "2")
            {
                // Read with Encoding.Default, the system ANSI code page; a blank file leaves the
                // built-in nodes in place.
                string sciStr = System.IO.File.ReadAllText(Globals.ThisAddIn.Addin_path + "SCI.config", System.Text.Encoding.Default);
                if (sciStr.Trim() != "")
                {
                    JavaScriptSerializer jss = new JavaScriptSerializer();
                    List<Sci_Json> sciList = jss.Deserialize<List<Sci_Json>>(sciStr);
                    if (sciList.Count > 0)
                    {
                        this.treeView1.Nodes.Clear();
                    }
                    foreach (Sci_Json scisub in sciList)
                    {
                        TreeNode node = new TreeNode(scisub.name);
                        node.Tag = scisub.id;
                        this.treeView1.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Joins the Tags of checked top-level nodes; for example, A and D checked give "A|D",
        /// which is stored as "A','D". The three-domain limit applies here only when correct_type
        /// is "1".
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            int selectedCount = 0;
            string tree_selected = "";
            foreach (TreeNode _node in treeView1.Nodes)
            {
                if (_node.Checked)
                {
                    tree_selected = tree_selected + _node.Tag.ToString() + "|";
                    selectedCount++;
                }     
            }
            if (tree_selected.Length > 0 && tree_selected.EndsWith("|"))
            {
                tree_selected = tree_selected.Substring(0, tree_selected.Length - 1);
            }

            if (selectedCount > 3 && Globals.ThisAddIn.correct_type=="1")
            {
                MessageBox.Show("最多只能选择3个学科！", Globals.ThisAddIn.msgboxtitle);
                return;
            }

            // LoadDomain splits on both "','" and "|", so either form reloads correctly.
            tree_selected = tree_selected.Replace("|", "','");

            // The value is stored in the document property, the ini file and the ribbon; on load
            // the document property takes precedence over the ini.
            Globals.Ribbons.Ribbon1.SaveDocCustomProperty("domain", tree_selected);

            //write to profile
            IniFile.IniWriteValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", "domain", tree_selected);

            Globals.Ribbons.Ribbon1.domain=tree_selected;

            this.Close();                
        }

        /// <summary>
        /// When the document has no domain yet, cancelling records "不限领域"; an existing value is
        /// left unchanged.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {            
            if (Globals.Ribbons.Ribbon1.GetDocCustomProperty("domain") == "")
            {
                Globals.Ribbons.Ribbon1.SaveDocCustomProperty("domain", "不限领域");
            }
            this.Close();
        }

        private void DomainFrm_Load(object sender, EventArgs e)
        {            
            AnimateWindow(this.Handle, 200, AW_ACTIVE);

            // An empty document property falls back to the last value saved in UISetting.ini.
            string doKey = Globals.Ribbons.Ribbon1.GetDocCustomProperty("domain");
            if (doKey == "")
            {
                doKey = IniFile.IniReadValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", "domain");
            }

            this.LoadDomain(doKey);
        }

        /// <summary>
        /// Confirm is enabled only for a non-empty string. Each Checked assignment fires
        /// AfterCheck, so Select runs for these nodes as well. A string such as "不限领域" matches no
        /// Tag, so it leaves every node unchecked while keeping confirm enabled.
        /// </summary>
        private void LoadDomain(string domains_str)
        {
            if (domains_str == "")
            {
                button1.Enabled = false;
            }
            else
            {
                button1.Enabled = true;
            }

            this.treeView1.ExpandAll();
            foreach (TreeNode treeNode in this.treeView1.Nodes)
            {
                // The string is split at either separator, so "A','D" and "A|D" both check A and
                // D, and a tag must match a whole entry ("TP" does not check "T").
                if (domains_str.Split(new string[] { "','", "|" }, StringSplitOptions.None).Contains(treeNode.Tag.ToString()))
                {
                    treeNode.Checked = true;
                    treeNode.BackColor = Color.FromArgb(239, 108, 40);
                }
                else
                {
                    treeNode.Checked = false;
                }
            }
        }


        /// <summary>
        /// Runs after every check change. It counts the checked top-level nodes, and a fourth check
        /// is reverted: setting e.Node.Checked to false fires AfterCheck again, the count is then
        /// 3, and the else branch clears that node's colour. Unlike confirm, this limit does not
        /// depend on correct_type.
        /// </summary>
        private void Select(object sender, TreeViewEventArgs e)
        {
            int selectedCount = 0;
            foreach (TreeNode _node in treeView1.Nodes)
            {
                if (_node.Checked)
                {                
                    selectedCount++;
                }
            }

            if (selectedCount > 3)
            {
                e.Node.Checked = false;
                MessageBox.Show("最多只能选择3个学科！", Globals.ThisAddIn.msgboxtitle);
                return;
            }

            if (e.Node.Checked)
            {
                this.button1.Enabled = true;
                e.Node.BackColor = Color.FromArgb(239, 108, 40);
                // Checking a child here fires AfterCheck for that child too, so it passes through
                // the same count and colouring.
                foreach (TreeNode child in e.Node.Nodes)
                {
                    child.Checked = true;
                    child.BackColor = Color.FromArgb(239, 108, 40);
                }
            }
            else
            {
                // Confirm is enabled even when the change leaves nothing checked.
                button1.Enabled = true;
                e.Node.BackColor = Color.Transparent; 
                foreach (TreeNode child in e.Node.Nodes)
                {
                    child.Checked = false;
                    child.BackColor = Color.Transparent;
                }
            }
        }

        private void DomainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            AnimateWindow(this.Handle, 200, AW_HIDE);
        }

        private void skinTreeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            Select(sender, e);
        }

        private void skinButton1_Click(object sender, EventArgs e)
        {
            // sel_mode is false only while the judgement runs.
            Globals.Ribbons.Ribbon1.sel_mode = false;

            JudegDomainWeb_Mthread(0);

            Globals.Ribbons.Ribbon1.sel_mode = true;

            // JudegDomainWeb_Mthread sets thread_exit on every path before it returns, so this
            // wait normally ends at once.
            while (!this.thread_exit)
            {
                Thread.Sleep(100);
            }

            // "no" means the service could not be reached, so the tree is left as it was.
            if(DomainFrm.AutoJudegedDomains=="no")
            {
                return;
            }

            if (DomainFrm.AutoJudegedDomains == "")
            {
                DomainFrm.AutoJudegedDomains = "不限领域";
            }

            // The result uses "|" between codes, which LoadDomain splits.
            LoadDomain(DomainFrm.AutoJudegedDomains);
        }

        /// <summary>
        /// Called by workers once per sentence. It marshals onto the progress window's thread when
        /// needed and advances the bar by one, never past Maximum. Remaining time is elapsed /
        /// cmplt × (Maximum − cmplt), with the sentence index as the count done: for example, 20 s
        /// after index 40 with Maximum 100 gives 20/40 × 60 = 30 s.
        /// </summary>
        private void UpdateProgressFrm(string type, string prcnt, int cmplt)
        {
            if (this.ProgrsFrm.label1.InvokeRequired)
            {
                Action<string> asyn = pect =>
                {
                    TimeSpan tsp = DateTime.Now - start_time;
                    string used = " - 已用: " + tsp.TotalSeconds.ToString("f1") + "秒";
                    double sigt = tsp.TotalSeconds / cmplt * (ProgrsFrm.progressBar1.Maximum - cmplt);
                    string sigt_s = " 剩余: " + sigt.ToString("f1") + "秒";
                    ProgrsFrm.labelInfo.Text = type + used + sigt_s;
                    if (ProgrsFrm.progressBar1.Value < ProgrsFrm.progressBar1.Maximum)
                    {
                        ProgrsFrm.progressBar1.Value = ProgrsFrm.progressBar1.Value + 1;
                    }
                    ProgrsFrm.label1.Text = ProgrsFrm.progressBar1.Value.ToString();
                    ProgrsFrm.label3.Text = "剩余时间:" + sigt.ToString("f1") + "秒";


                };
                this.ProgrsFrm.label1.Invoke(asyn, prcnt);
            }
            else
            {
                TimeSpan tsp = DateTime.Now - start_time;
                string used = " - 已用: " + tsp.TotalSeconds.ToString("f1") + "秒";
                double sigt = tsp.TotalSeconds / cmplt * (ProgrsFrm.progressBar1.Maximum - cmplt);
                string sigt_s = " 剩余: " + sigt.ToString("f1") + "秒";
                ProgrsFrm.labelInfo.Text = type + used + sigt_s;
                if (ProgrsFrm.progressBar1.Value < ProgrsFrm.progressBar1.Maximum)
                {
                    ProgrsFrm.progressBar1.Value = ProgrsFrm.progressBar1.Value + 1;
                }
                ProgrsFrm.label1.Text = ProgrsFrm.progressBar1.Value.ToString();
            }
        }

        public void JudegDomainWeb_Mthread(int crcttype)
        {
            this.mul_line = 0;
            this.thread_exit = false;

            int i = 0;
            // The caret position is saved here because workers move the selection onto each
            // sentence; it is restored after the dialog closes.
            int sstart = Globals.ThisAddIn.Application.Selection.Start;
            start_time = DateTime.Now;
            this.lockobject = new object();

            AutoJudegedDomain2Freqs.Clear();
            AutoJudegedDomains = "";
            this.sel_sentence = Globals.ThisAddIn.Application.ActiveDocument.Sentences;
            this.correct_sentences_num = sel_sentence.Count;

            // At most the first 100 sentences of the document are judged.
            if (this.correct_sentences_num > 100)
            {
                this.correct_sentences_num = 100;
            }


            // An empty reply is treated as no connection; any other reply is parsed as the number
            // of worker threads.
            string str_thrnum = Globals.ThisAddIn.GetCorrectResult("get_thread_number");
            if (str_thrnum == "")
            {
                MessageBox.Show("无法连接到云服务,请检查网络！", Globals.ThisAddIn.msgboxtitle);
                DomainFrm.AutoJudegedDomains = "no";
                this.thread_exit = true;
                return;
            }

            // The progress window exists before the workers start, since each of them updates it.
            ProgrsFrm = new ProgressFrm(this.correct_sentences_num, false);
            ProgrsFrm.label4.Text = "学科判断";
            ProgrsFrm.skinButton1.Visible = false;
            ProgrsFrm.skinButton2.Visible = false;

            int thrnum = int.Parse(str_thrnum);
            Thread[] childThread = new Thread[thrnum];
            for (i = 0; i < thrnum; i++)
            {
                childThread[i] = new Thread(new ThreadStart(JudegDomainWeb));
                childThread[i].Start();
            }

            // ShowDialog blocks until the progress window closes; the weights are read only after
            // that.
            ProgrsFrm.ShowDialog();

            if (DomainFrm.AutoJudegedDomain2Freqs.Count > 0)
            {
                // Sorts by weight and keeps the top domain, then each next one while its weight is
                // at least half of the previously kept one. For example, weights T 10, N 6, O 3.5
                // and R 1 give T; N is kept since 6 ≥ 5; O is kept since 3.5 ≥ 3; the loop stops
                // at R since 1 < 1.75. The result is "T|N|O".
                var sortedDic = from objDic in DomainFrm.AutoJudegedDomain2Freqs orderby objDic.Value descending select objDic;
                double maxFreq = 0;
                foreach (KeyValuePair<string, double> pair in sortedDic)
                {
                    if (maxFreq == 0)
                    {
                        DomainFrm.AutoJudegedDomains = pair.Key;
                        maxFreq = pair.Value;
                    }
                    else
                    {
                        if (pair.Value >= maxFreq/2)
                        {
                            DomainFrm.AutoJudegedDomains = DomainFrm.AutoJudegedDomains + "|" + pair.Key;
                            maxFreq = pair.Value;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                DomainFrm.AutoJudegedDomains = "不限领域";
            }
            
            Document mydoc = Globals.ThisAddIn.Application.ActiveDocument;
            object mystart = sstart;
            object myend =sstart;
            // Collapses the selection back to the saved caret position.
            mydoc.Range(ref mystart, ref myend).Select();

            this.thread_exit = true;
        }

        /// <summary>
        /// Worker loop. Under the lock it claims the next sentence index and builds a URL-encoded
        /// request from the user and the trimmed sentence text. The network call runs outside the
        /// lock so workers overlap, and the reply is handled under the lock again.
        /// </summary>
        private void JudegDomainWeb()
        {
            string postData = "";
            string correctedStr;
            JavaScriptSerializer sr = new JavaScriptSerializer();
            int intemp = 0;
            string progressPct;
            while (true)
            {
                lock (this.lockobject)
                {
                    postData = "";
                    this.mul_line++;
                    // A thread stops once every sentence is claimed or thread_exit is set.
                    if (this.mul_line > this.correct_sentences_num || this.thread_exit)
                    {
                        break;
                    }

                    intemp = this.mul_line;

                    progressPct = "学科判断：" + (Convert.ToDouble(this.mul_line) / Convert.ToDouble(this.correct_sentences_num) * 100).ToString("f1") + "%";
                    postData = "judge_domains&userid=" + HttpUtility.UrlEncode(Globals.Ribbons.Ribbon1.user)
                         + "&text=" + HttpUtility.UrlEncode(this.sel_sentence[this.mul_line].Text.Trim());
                }

                try
                {
                    postData = postData.Replace("\r", "");
                    postData = postData.Replace("\t", " ");

                    correctedStr = Globals.ThisAddIn.GetCorrectResult(postData);

                    lock (this.lockobject)
                    {
                        // Selects the judged sentence and collapses the selection to its start, so
                        // the document view follows the progress.
                        this.sel_sentence[intemp].Select();
                        Globals.ThisAddIn.Application.Selection.MoveLeft();

                        // Empty replies, and replies containing either error marker after their
                        // first character, add no weights. The continue skips the later progress
                        // call, so each sentence advances the bar exactly once.
                        if (correctedStr == null || correctedStr.Trim() == "" || correctedStr.IndexOf("server error") > 0 || correctedStr.IndexOf("参数错词") > 0)
                        {
                            UpdateProgressFrm("学科判断", progressPct, intemp);
                            continue;
                        }


                        // The reply is parsed as a JSON array of domain and weight pairs; weights
                        // for the same domain add up across sentences.
                        List<DomainResult> result = sr.Deserialize<List<DomainResult>>(correctedStr);
                        foreach (DomainResult dr in result)
                        {
                            if (DomainFrm.AutoJudegedDomain2Freqs.ContainsKey(dr.domain) == false)
                            {
                                DomainFrm.AutoJudegedDomain2Freqs[dr.domain] = dr.weight;
                            }
                            else
                            {
                                DomainFrm.AutoJudegedDomain2Freqs[dr.domain] = DomainFrm.AutoJudegedDomain2Freqs[dr.domain] + dr.weight;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
                

                UpdateProgressFrm("学科判断", progressPct,intemp);

            }
        }

        /// <summary>
        /// Clicks left of the label, on the checkbox or the indent, are ignored because the
        /// checkbox toggles itself. A click on the label text toggles Checked, which fires
        /// AfterCheck.
        /// </summary>
        private void skinTreeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            ////判断是否在CheckBox上面点击
            if (e.X < e.Node.Bounds.X)
            {
                return;
            }

            e.Node.Checked = !e.Node.Checked;
        }
    }

}
