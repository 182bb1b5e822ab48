using System;
using System.Linq;
using System.Windows.Forms;
using RssReaderBLL;
using RssReaderModel;
using WinApp;
using Xunit;

namespace RssReader.Tests
{
    /// <summary>
    /// Builds the forms as the program does, on a database with a catalog, a feed and an article.
    /// Needs a display (xvfb-run) and stubs/ on PATH for the browser drop-down.
    /// </summary>
    public class WinAppTests : DatabaseTest
    {
        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void FormsShowTheStoredCatalogFeedAndArticle()
        {
            Assert.True(new RssCatalogBLL().Add(new RssCatalogMoudel { CatalogName = "新闻" }));
            int catalogId = new RssCatalogBLL().Get().Single().ID;
            Assert.True(new RssUrlBLL().Add(new RssUrlModel { ShowName = "示例", RssUrl = "http://127.0.0.1/a.xml", ParentID = catalogId, CreateTime = DateTime.Now }));
            RssUrlModel feed = new RssUrlBLL().Get().Single();
            Assert.True(new RssArticleBLL().Add(new RssArticleModel { ArticleTitle = "第一篇", ArticleUrl = "http://127.0.0.1/1", RssID = feed.ID, CreateTime = DateTime.Now }));

            InitForm initForm = new InitForm();
            Assert.Equal(DialogResult.OK, initForm.ShowDialog());
            using (MainForm main = new MainForm(initForm.FormPar))
            {
                TreeNode root = Find<TreeView>(main, "tvRssList").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("我的RSS", root.Text);
                Assert.Equal("新闻", root.Nodes[0].Text);
                Assert.Equal("示例", root.Nodes[0].Nodes[0].Text);
                Assert.Equal(1, Find<DataGridView>(main, "dgvRssUrlList").Rows.Count);
            }
            using (RssForm rssForm = new RssForm(feed))
            {
                Assert.Equal("第一篇", Find<ListView>(rssForm, "_lvRssList").Items[0].SubItems[1].Text);
            }
            using (EditRssForm editForm = new EditRssForm(feed.ID, delegate { }, delegate { }))
            {
                Assert.Equal(feed.RssUrl, Find<TextBox>(editForm, "txtRssUrl").Text);
                Assert.Equal(catalogId, Find<ComboBox>(editForm, "cbCatalog").SelectedValue);
            }
            using (CatalogListForm catalogForm = new CatalogListForm(delegate { }))
            {
                Assert.Equal("新闻", Find<ListView>(catalogForm, "lvCatalogList").Items[0].Text);
            }
        }
    }
}
