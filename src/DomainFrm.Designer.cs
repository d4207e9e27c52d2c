namespace TorbeNor
{
    partial class DomainFrm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("马克思主义、列宁主义、毛泽东思想、邓小平理论");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("哲学、宗教");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("社会科学总论");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("政治、法律");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("军事");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("经济");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("文化、科学、教育、体育");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("语言、文字");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("文学");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("艺术");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("历史、地理");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("自然科学总论");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("数理科学和化学");
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("天文学、地球科学");
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("生物科学");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("医药、卫生");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("农业科学");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("工业技术");
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("交通运输");
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("航空、航天");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("环境科学、安全科学");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("综合性图书");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DomainFrm));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.skinGroupBox1 = new System.Windows.Forms.GroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.skinButton1 = new System.Windows.Forms.Button();
            this.skinGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.Location = new System.Drawing.Point(224, 486);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(91, 33);
            this.button1.TabIndex = 1;
            this.button1.Text = "确  定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(321, 485);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(91, 34);
            this.button2.TabIndex = 2;
            this.button2.Text = "取  消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // skinGroupBox1
            // 
            this.skinGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.skinGroupBox1.Controls.Add(this.treeView1);
            this.skinGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinGroupBox1.ForeColor = System.Drawing.Color.Black;
            this.skinGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.skinGroupBox1.Name = "skinGroupBox1";
            this.skinGroupBox1.Size = new System.Drawing.Size(417, 478);
            this.skinGroupBox1.TabIndex = 0;
            this.skinGroupBox1.TabStop = false;
            this.skinGroupBox1.Text = "请单击选择或取消（可多选）";
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ItemHeight = 20;
            this.treeView1.Location = new System.Drawing.Point(3, 19);
            this.treeView1.Margin = new System.Windows.Forms.Padding(4);
            this.treeView1.Name = "treeView1";
            treeNode1.Name = "马克思主义、列宁主义、毛泽东思想、邓小平理论";
            treeNode1.Tag = "A";
            treeNode1.Text = "马克思主义、列宁主义、毛泽东思想、邓小平理论";
            treeNode2.Name = "哲学、宗教";
            treeNode2.Tag = "B";
            treeNode2.Text = "哲学、宗教";
            treeNode3.Name = "社会科学总论";
            treeNode3.Tag = "C";
            treeNode3.Text = "社会科学总论";
            treeNode4.Name = "政治、法律";
            treeNode4.Tag = "D";
            treeNode4.Text = "政治、法律";
            treeNode5.Name = "军事";
            treeNode5.Tag = "E";
            treeNode5.Text = "军事";
            treeNode6.Name = "经济";
            treeNode6.Tag = "F";
            treeNode6.Text = "经济";
            treeNode7.Name = "文化、科学、教育、体育";
            treeNode7.Tag = "G";
            treeNode7.Text = "文化、科学、教育、体育";
            treeNode8.Name = "语言、文字";
            treeNode8.Tag = "H";
            treeNode8.Text = "语言、文字";
            treeNode9.Name = "文学";
            treeNode9.Tag = "I";
            treeNode9.Text = "文学";
            treeNode10.Name = "艺术";
            treeNode10.Tag = "J";
            treeNode10.Text = "艺术";
            treeNode11.Name = "历史、地理";
            treeNode11.Tag = "K";
            treeNode11.Text = "历史、地理";
            treeNode12.Name = "自然科学总论";
            treeNode12.Tag = "N";
            treeNode12.Text = "自然科学总论";
            treeNode13.Name = "数理科学和化学";
            treeNode13.Tag = "O";
            treeNode13.Text = "数理科学和化学";
            treeNode14.Name = "天文学、地球科学";
            treeNode14.Tag = "P";
            treeNode14.Text = "天文学、地球科学";
            treeNode15.Name = "生物科学";
            treeNode15.Tag = "Q";
            treeNode15.Text = "生物科学";
            treeNode16.Name = "医药、卫生";
            treeNode16.Tag = "R";
            treeNode16.Text = "医药、卫生";
            treeNode17.Name = "农业科学";
            treeNode17.Tag = "S";
            treeNode17.Text = "农业科学";
            treeNode18.Name = "工业技术";
            treeNode18.Tag = "T";
            treeNode18.Text = "工业技术";
            treeNode19.Name = "交通运输";
            treeNode19.Tag = "U";
            treeNode19.Text = "交通运输";
            treeNode20.Name = "航空、航天";
            treeNode20.Tag = "V";
            treeNode20.Text = "航空、航天";
            treeNode21.Name = "环境科学、安全科学";
            treeNode21.Tag = "X";
            treeNode21.Text = "环境科学、安全科学";
            treeNode22.Name = "综合性图书";
            treeNode22.Tag = "Z";
            treeNode22.Text = "综合性图书";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10,
            treeNode11,
            treeNode12,
            treeNode13,
            treeNode14,
            treeNode15,
            treeNode16,
            treeNode17,
            treeNode18,
            treeNode19,
            treeNode20,
            treeNode21,
            treeNode22});
            this.treeView1.Size = new System.Drawing.Size(411, 456);
            this.treeView1.TabIndex = 1;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.skinTreeView1_AfterCheck);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.skinTreeView1_NodeMouseClick);
            // 
            // skinButton1
            // 
            this.skinButton1.BackColor = System.Drawing.Color.Transparent;
            this.skinButton1.Location = new System.Drawing.Point(65, 489);
            this.skinButton1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.skinButton1.Name = "skinButton1";
            this.skinButton1.Size = new System.Drawing.Size(91, 26);
            this.skinButton1.TabIndex = 1;
            this.skinButton1.Text = "自动判断";
            this.skinButton1.UseVisualStyleBackColor = true;
            this.skinButton1.Visible = false;
            this.skinButton1.Click += new System.EventHandler(this.skinButton1_Click);
            // 
            // DomainFrm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(417, 522);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.skinButton1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.skinGroupBox1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DomainFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "专业领域设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DomainFrm_FormClosing);
            this.Load += new System.EventHandler(this.DomainFrm_Load);
            this.skinGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.GroupBox skinGroupBox1;
        private System.Windows.Forms.Button skinButton1;
        private System.Windows.Forms.TreeView treeView1;
    }
}
