/*
 * Tests the error pane ErorrPane, which lists flagged words from TermCorrect bookmarks and their
 * document properties. Rows are read from the error_talbe table in the pane's browser. Repeats of
 * one word merge into a row with a count, and per-type totals and box colours are set. Showing the
 * pane again rebuilds the rows in the same pane. Clicking a row selects its first error that still
 * exists. Fast mode lists Ribbon1.correct_result instead of bookmarks. Export writes the rows in
 * the ini's mode.
 */
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeNor;
using Xunit;

namespace Tests
{
    public class ErrorPaneTests
    {
        /// <summary>
        /// Each bookmark line holds name, start and end; each property holds word, suggestion,
        /// start and type. TermCorrect1 and TermCorrect3 share 增涨 and so merge into one row with
        /// (2).
        /// </summary>
        private const string Sample = "[text]\n投资增涨。今天天汽很好，增涨的势头不减。依法独力审判。\n[bookmarks]\nTermCorrect1 2 4\nTermCorrect2 7 9\nTermCorrect3 12 14\nTermCorrect4 20 22\nTermCorrect5 22 24\n"
            + "[properties]\nTermCorrect1=增涨,增长,2,错词\nTermCorrect2=天汽,天气,7,错词\nTermCorrect3=增涨,增长,12,错词\nTermCorrect4=依法,依照法律,20,敏感词\nTermCorrect5=独力,独立,22,疑词\n";

        private static string[] Rows(ErorrPane pane)
        {
            // InnerText joins the cells with no separator, hence rows such as "错词增涨(2)增长".
            return pane.webBrowser1.Document.GetElementById("error_talbe").GetElementsByTagName("tr").Cast<HtmlElement>().Select(r => r.InnerText).ToArray();
        }

        private static string Text(ErorrPane pane, string id)
        {
            return pane.webBrowser1.Document.GetElementById(id).InnerText;
        }

        [Fact]
        public void TheListMergesRepeatsCountsTypesAndRefreshesWhenShownAgain()
        {
            Document doc = AddIn.Open(Sample);
            // Single asserts that exactly one task pane exists after the click.
            Globals.Ribbons.Ribbon1.button2_Click(null, null);
            ErorrPane pane = (ErorrPane)Globals.ThisAddIn.CustomTaskPanes.Single().Control;
            Assert.Equal(new[] { "错词增涨(2)增长", "错词天汽天气", "敏感词依法依照法律", "疑词独力独立" }, Rows(pane));
            // 错词 counts 3 (two 增涨 and 天汽), while the suspect and sensitive types count 1 each.
            Assert.Equal(new[] { "错词3处", "疑问词1处", "敏感词1处" }, new[] { "all_error_count", "all_alert_count", "all_sentive_count" }.Select(id => Text(pane, id)));
            Assert.EndsWith("background-color:Red", pane.webBrowser1.Document.GetElementById("error_box").Style);
            Assert.EndsWith("background-color:Violet", pane.webBrowser1.Document.GetElementById("sensitive_box").Style);

            // Once its bookmark is gone, 天汽 drops out on the next click and the 错词 total falls to
            // 2.
            doc.Bookmarks.Remove(doc.Bookmarks["TermCorrect2"]);
            Globals.Ribbons.Ribbon1.button2_Click(null, null);
            Assert.Same(pane, Globals.ThisAddIn.CustomTaskPanes.Single().Control);
            Assert.Equal(new[] { "错词增涨(2)增长", "敏感词依法依照法律", "疑词独力独立" }, Rows(pane));
            Assert.Equal("错词2处", Text(pane, "all_error_count"));

            // A word containing & still merges and renders as R&D in the row text.
            AddIn.Open("[text]\nR&D与R&D\n[bookmarks]\nTermCorrect1 0 3\nTermCorrect2 4 7\n[properties]\nTermCorrect1=R&D,研发,0,错词\nTermCorrect2=R&D,研发,4,错词\n");
            Globals.Ribbons.Ribbon1.button2_Click(null, null);
            Assert.Equal(new[] { "错词R&D(2)研发" }, Rows((ErorrPane)Globals.ThisAddIn.CustomTaskPanes.Single().Control));
        }

        [Fact]
        public void ARowClickSelectsTheFirstOfItsErrorsThatStillExists()
        {
            Document doc = AddIn.Open(Sample);
            ErorrPane pane = new ErorrPane();
            // The pane's clickable list is a ListBox inside the browser, with cells separated by
            // two spaces.
            ListBox page = pane.webBrowser1.Controls.OfType<ListBox>().Single();
            page.SelectedIndex = page.Items.IndexOf("错词  增涨(2)  增长");
            AddIn.Call(page, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            // The first error of the merged row is TermCorrect1, spanning 2 to 4.
            Assert.Equal(new[] { 2, 4 }, new[] { doc.Application.Selection.Start, doc.Application.Selection.End });

            // With the first bookmark removed, the same row selects TermCorrect3 at 12 to 14.
            doc.Bookmarks.RemoveAt(0);
            AddIn.Call(page, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(new[] { 12, 14 }, new[] { doc.Application.Selection.Start, doc.Application.Selection.End });
        }

        [Fact]
        public void FastModeListsTheResultsAndAnEntryWithoutTheWordLeavesThePage()
        {
            AddIn.Open("[text]\n增涨\n");
            // With fast_mode 1, entries come from correct_result, formatted
            // "word,suggestion,start,type,0@#@word".
            AddIn.Ini("fast_mode", "1");
            Globals.Ribbons.Ribbon1.correct_result = new Dictionary<string, string>
            {
                { "1", "增涨,增长,0,错词,0@#@增涨" }, { "2", "增涨,增长,9,错词,0@#@增涨" }, { "3", "独力,独立,5,疑词,0@#@独力" },
            };
            ErorrPane pane = new ErorrPane();
            // The two 增涨 entries at 0 and 9 merge, and 独力 is listed though the text lacks it.
            Assert.Equal(new[] { "错词增涨(2)增长", "疑词独力独立" }, Rows(pane));
            Assert.Equal("疑问词1处", Text(pane, "all_alert_count"));

            // The new result names 天汽, which the text "增涨" lacks; after the refresh the rows stay
            // as before.
            Globals.Ribbons.Ribbon1.correct_result = new Dictionary<string, string> { { "1", "天汽,天气,0,错词" } };
            pane.RefreshErrorTab();
            Assert.Equal(new[] { "错词增涨(2)增长", "疑词独力独立" }, Rows(pane));
        }

        [Fact]
        public void ExportWritesTheListedRowsInTheChosenMode()
        {
            Document doc = AddIn.Open(Sample);
            ErorrPane pane = new ErorrPane();
            foreach (string mode in new[] { "csv", "txt" })
            {
                AddIn.Ini("export_mode", mode);
                // The export file sits beside the document, named after it with "_错误列表." and the
                // mode as extension.
                AddIn.Call(pane, "splitButton1_Click", null, null);
                string separator = mode == "csv" ? "," : "\t";
                string file = Path.Combine(doc.Path, Path.GetFileNameWithoutExtension(doc.Name) + "_错误列表." + mode);
                // Fields are separated by commas for csv and by tabs for txt, in the same row
                // order as shown.
                Assert.Equal(new[] { "错词|增涨(2)|增长", "错词|天汽|天气", "敏感词|依法|依照法律", "疑词|独力|独立" }.Select(r => r.Replace("|", separator)), File.ReadAllLines(file));
                // The closing message includes the written file's path.
                Assert.Contains(file, AddIn.Messages.Last());
            }
        }

        [Fact]
        public void TheExportOptionsKeepTheirChoice()
        {
            AddIn.Open("");
            using (ExportModeSelectForm form = new ExportModeSelectForm())
            {
                form.Show();
                // radioButton1 starts checked because Open stored export_mode txt.
                Assert.True(form.radioButton1.Checked);
                form.radioButton2.Checked = true;
                form.button1.PerformClick();
            }
            Assert.Equal("csv", AddIn.Ini("export_mode"));
            using (ExportModeSelectForm form = new ExportModeSelectForm())
            {
                form.Show();
                Assert.True(form.radioButton2.Checked);
                form.radioButton1.Checked = true;
                form.button2.PerformClick();
            }
            // button2 cancels, so the csv stored earlier remains despite radioButton1.
            Assert.Equal("csv", AddIn.Ini("export_mode"));
        }
    }
}
