/*
 * Tests automatic subject judgement in DomainFrm through the cloud service. Text spanning two
 * subjects gives "F|D", heaviest first, while the tree checks them in its own order and the cursor
 * is put back. A subject is kept only at half the previous weight or more, and text with no
 * subject gives the default. An unreachable service yields "no", sets thread_exit and shows a
 * message.
 */
using System.Linq;
using System.Net;
using System.Windows.Forms;
using TorbeNor;
using Xunit;

namespace Tests
{
    public class JudgeTests
    {
        [Fact]
        public void SentencesOfTwoSubjectsCheckThemHeaviestFirst()
        {
            var doc = AddIn.Open("[text]\n我国经济发展迅速，市场活力不断增强。金融改革推动企业投资增长。\n法律保障公民权利，法院依法审判。今天天气很好。\n");
            // A collapsed cursor at 20; judging must leave it there afterwards.
            object start = 20;
            doc.Range(ref start, ref start).Select();
            using (DomainFrm frm = new DomainFrm())
            {
                AddIn.Call(frm, "skinButton1_Click", null, null);
                Assert.Equal("F|D", DomainFrm.AutoJudegedDomains);
                // The tree lists D before F, so checked order differs from the weight order "F|D".
                Assert.Equal(new[] { "D", "F" }, AddIn.Field<TreeView>(frm, "treeView1").Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Tag.ToString()));
            }
            Assert.Equal(20, doc.Application.Selection.Start);
            Assert.Equal(20, doc.Application.Selection.End);
        }

        [Theory]
        [InlineData("经济。经济。法律经济经济。", "F")]
        [InlineData("今天天气很好。", "不限领域")]
        public void OnlySubjectsOfAtLeastHalfThePreviousWeightAreTaken(string text, string expected)
        {
            AddIn.Open("[text]\n" + text + "\n");
            using (DomainFrm frm = new DomainFrm())
            {
                frm.JudegDomainWeb_Mthread(0);
            }
            Assert.Equal(expected, DomainFrm.AutoJudegedDomains);
        }

        [Fact]
        public void AnUnreachableServiceGivesNoAndAMessage()
        {
            AddIn.Open("[text]\n经济。\n");
            // Port 1 on loopback, where the request is expected to fail.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            using (DomainFrm frm = new DomainFrm())
            {
                frm.JudegDomainWeb_Mthread(0);
                // thread_exit reports that the judging run ended on the failure.
                Assert.True(frm.thread_exit);
            }
            Assert.Equal("no", DomainFrm.AutoJudegedDomains);
            Assert.Equal(new[] { "无法连接到云服务,请检查网络！" }, AddIn.Messages);
        }
    }
}
