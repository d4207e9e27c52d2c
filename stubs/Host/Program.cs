// Stand-in for Word's window: opens the document file named on the command line, hands the
// add-in Word's Application, calls its start and shows the document's text (with the selection),
// the ribbon's two buttons and the task panes. Nothing more.
using Microsoft.Office.Interop.Word;
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeNor;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Microsoft.Office.Interop.Word.Application application = new Microsoft.Office.Interop.Word.Application();
            application.Documents.Open(args[0]);
            ThisAddIn addin = new ThisAddIn(application);
            addin.ThisAddIn_Startup(null, EventArgs.Empty);

            Form window = new Form { Text = application.ActiveDocument.Name + " - Word", ClientSize = new Size(1000, 600) };
            TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, HideSelection = false, ScrollBars = ScrollBars.Vertical, Font = new Font("WenQuanYi Zen Hei", 12F) };
            Panel panes = new Panel { Dock = DockStyle.Right, Width = 340 };
            FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            Button domain = new Button { Text = "专业领域", AutoSize = true };
            Button errors = new Button { Text = "错误列表", AutoSize = true };
            domain.Click += Globals.Ribbons.Ribbon1.button1_Click;
            errors.Click += Globals.Ribbons.Ribbon1.button2_Click;
            ribbon.Controls.AddRange(new Control[] { domain, errors });
            window.Controls.AddRange(new Control[] { text, panes, ribbon });
            addin.CustomTaskPanes.Added += pane =>
            {
                pane.Control.Dock = DockStyle.Fill;
                panes.Controls.Add(pane.Control);
            };

            // Word's paragraph marks are shown as line ends, one character each, so offsets agree.
            text.Text = application.ActiveDocument.Text.Replace('\r', '\n');
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Selection selection = application.Selection;
                if (text.SelectionStart != selection.Start || text.SelectionLength != selection.End - selection.Start)
                {
                    text.Select(selection.Start, selection.End - selection.Start);
                }
            };
            timer.Start();
            System.Windows.Forms.Application.Run(window);
        }
    }
}
