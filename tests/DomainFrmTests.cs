/*
 * Tests the subject picker DomainFrm through its private tree and buttons. Subjects are identified
 * by node Tag. The stored choice is a list joined by "','" and is read from the document property
 * first, then from the ini. Confirm writes the list to the document, the ini and Ribbon1.domain. A
 * fourth pick is refused with a message. With sci_type set, the tree is filled from different
 * sources.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using TorbeNor;
using Xunit;

namespace Tests
{
    public class DomainFrmTests
    {
        private static string[] Checked(DomainFrm frm)
        {
            // Returns the tags of checked top-level nodes in tree order.
            return AddIn.Field<TreeView>(frm, "treeView1").Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Tag.ToString()).ToArray();
        }

        private static TreeNode Node(DomainFrm frm, string tag)
        {
            // Throws if no top-level node carries the tag.
            return AddIn.Field<TreeView>(frm, "treeView1").Nodes.Cast<TreeNode>().First(n => n.Tag.ToString() == tag);
        }

        [Fact]
        public void StoredSubjectsComeUpCheckedAndConfirmStoresTheChoice()
        {
            // The document property holds A and D joined by "','", so exactly those two nodes
            // start checked.
            AddIn.Open("[properties]\ndomain=A','D\n");
            using (DomainFrm frm = new DomainFrm())
            {
                frm.Show();
                Assert.Equal(new[] { "A", "D" }, Checked(frm));
                Node(frm, "F").Checked = true;
                // button1 confirms; F is appended after the stored A and D in tree order.
                AddIn.Field<Button>(frm, "button1").PerformClick();
            }
            Assert.Equal("A','D','F", Globals.Ribbons.Ribbon1.GetDocCustomProperty("domain"));
            Assert.Equal("A','D','F", AddIn.Ini("domain"));
            Assert.Equal("A','D','F", Globals.Ribbons.Ribbon1.domain);
        }

        [Fact]
        public void AFourthSubjectIsRefusedAndALabelClickToggles()
        {
            AddIn.Open("[properties]\ndomain=A','B\n");
            using (DomainFrm frm = new DomainFrm())
            {
                frm.Show();
                TreeNode node = Node(frm, "C");
                // X lies 5 pixels inside the node bounds, on the label, so the handler toggles the
                // check on.
                AddIn.Call(frm, "skinTreeView1_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.X + 5, node.Bounds.Y));
                Assert.True(node.Checked);
                // A click on the box is left to the tree itself.
                AddIn.Call(frm, "skinTreeView1_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.X - 10, node.Bounds.Y));
                // The second click does not toggle it back, so C stays checked.
                Assert.True(node.Checked);

                // A, B and C are already checked, so D would be a fourth; it is unchecked again
                // and the limit message is shown.
                Node(frm, "D").Checked = true;
                Assert.Equal(new[] { "A", "B", "C" }, Checked(frm));
                Assert.Equal(new[] { "最多只能选择3个学科！" }, AddIn.Messages);
            }
        }

        [Fact]
        public void WithoutADocumentDomainTheIniOneIsShownAndCancelStoresTheDefault()
        {
            // An empty document has no domain property, so the ini value F is checked instead.
            AddIn.Open("");
            AddIn.Ini("domain", "F");
            using (DomainFrm frm = new DomainFrm())
            {
                frm.Show();
                Assert.Equal(new[] { "F" }, Checked(frm));
                // button2 cancels; with no document domain, the default value is stored in the
                // document.
                AddIn.Field<Button>(frm, "button2").PerformClick();
            }
            Assert.Equal("不限领域", Globals.Ribbons.Ribbon1.GetDocCustomProperty("domain"));

            // Here the document already has D, and cancelling leaves D in place.
            AddIn.Open("[properties]\ndomain=D\n");
            using (DomainFrm frm = new DomainFrm())
            {
                frm.Show();
                AddIn.Field<Button>(frm, "button2").PerformClick();
            }
            Assert.Equal("D", Globals.Ribbons.Ribbon1.GetDocCustomProperty("domain"));
        }

        [Theory]
        [InlineData("0", "A 马克思主义、列宁主义、毛泽东思想、邓小平理论", 22)]
        [InlineData("1", "F 经济学|R 临床医学", 2)]
        [InlineData("2", "F 经济|D 政治、法律|T 工业技术", 3)]
        public void TheSubjectListComesFromItsSource(string sci_type, string first, int count)
        {
            AddIn.Open("");
            string data = Path.GetTempFileName();
            // A served data file with two subjects, F and R, and no keywords.
            File.WriteAllText(data, "{\"threads\":1,\"subjects\":[{\"id\":\"F\",\"name\":\"经济学\",\"keywords\":[]},{\"id\":\"R\",\"name\":\"临床医学\",\"keywords\":[]}]}");
            // A separate service instance reads this file and replaces the proxy that Open set.
            WebRequest.DefaultWebProxy = AddIn.Serve(data);
            AddIn.Ini("sci_type", sci_type);
            // The form is never shown; the constructor alone fills the tree.
            using (DomainFrm frm = new DomainFrm())
            {
                TreeNodeCollection nodes = AddIn.Field<TreeView>(frm, "treeView1").Nodes;
                Assert.Equal(count, nodes.Count);
                // Each node becomes "tag text" joined by "|"; for sci_type 1 this gives "F 经济学|R
                // 临床医学", the served subjects. For sci_type 2 the three nodes do not match the
                // served file.
                Assert.StartsWith(first, string.Join("|", nodes.Cast<TreeNode>().Select(n => n.Tag + " " + n.Text)));
            }
        }
    }
}
