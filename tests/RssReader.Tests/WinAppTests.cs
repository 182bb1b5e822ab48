/*
 * Drives the program's WinForms windows on a seeded database and checks what they show. The stored
 * catalog, feed and article must appear in the tree, grid, article list, edit form and catalog
 * list. The reader must page search results, fetch a feed from a local file, and report both
 * success and failure on its label. Opening an article must hand its link to a browser process.
 * Controls are located by name through a recursive search, and a private key handler is called by
 * reflection. Background fetches and the browser process are awaited by polling.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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
        /// <summary>
        /// Searches nested controls too; Single fails if the name is missing or used twice.
        /// </summary>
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
            // InitForm must close with OK, since its FormPar is then passed to MainForm.
            Assert.Equal(DialogResult.OK, initForm.ShowDialog());
            using (MainForm main = new MainForm(initForm.FormPar))
            {
                // The tree holds one root, the catalog under it and the feed under the catalog.
                TreeNode root = Find<TreeView>(main, "tvRssList").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("我的RSS", root.Text);
                Assert.Equal("新闻", root.Nodes[0].Text);
                Assert.Equal("示例", root.Nodes[0].Nodes[0].Text);
                Assert.Equal(1, Find<DataGridView>(main, "dgvRssUrlList").Rows.Count);
            }
            // Built without FormPar, the form puts the feed one level deeper than the form above
            // does.
            using (MainForm bare = new MainForm())
            {
                Assert.Equal("示例", Find<TreeView>(bare, "tvRssList").Nodes[0].Nodes[0].Nodes[0].Text);
            }
            using (RssForm rssForm = new RssForm(feed))
            {
                // The title is in the second column, SubItems[1].
                Assert.Equal("第一篇", Find<ListView>(rssForm, "_lvRssList").Items[0].SubItems[1].Text);
            }
            // The two callbacks are empty delegates. The form must preload the feed's address and
            // select its catalog.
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

        private static RssUrlModel AddFeed(string address, params string[] links)
        {
            Assert.True(new RssUrlBLL().Add(new RssUrlModel { ShowName = "示例", RssUrl = address, CreateTime = DateTime.Now }));
            RssUrlModel feed = new RssUrlBLL().Get().Single();
            Assert.True(new RssArticleBLL().Add(links.Select(link => new RssArticleModel { ArticleTitle = link.Split('/').Last(), ArticleUrl = link, RssID = feed.ID, CreateTime = DateTime.Now }).ToList()));
            return feed;
        }

        /// <summary>
        /// Clicks the fetch button, then polls up to 200 × 50 ms = 10 s while the button stays
        /// disabled. It pumps messages so the fetch's completion handlers run on this thread. If
        /// the button never disables, the loop ends at once.
        /// </summary>
        private static void WaitForFetch(RssForm rssForm)
        {
            Button getNewest = Find<Button>(rssForm, "btnGetNewest");
            getNewest.PerformClick();
            for (int i = 0; i < 200 && !getNewest.Enabled; i++) { Application.DoEvents(); Thread.Sleep(50); }
            Application.DoEvents();
        }

        [Fact]
        public void ReaderPagesSearchResultsFetchesAndReportsAFailedFetch()
        {
            string address = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feed.xml");
            // Stores 25 articles: 新闻1–新闻20 and 其他21–其他25. The feed's address is a local file that
            // doesn't exist yet.
            RssUrlModel feed = AddFeed(address, Enumerable.Range(1, 25).Select(i => "http://127.0.0.1/" + (i <= 20 ? "新闻" : "其他") + i).ToArray());
            using (RssForm rssForm = new RssForm(feed))
            {
                rssForm.Show();
                ListView list = Find<ListView>(rssForm, "_lvRssList");
                Find<TextBox>(rssForm, "txtSearch").Text = "新闻";
                Find<Button>(rssForm, "btnSearch").PerformClick();
                Find<LrdSkin.Pager>(rssForm, "pagerRssList").Controls.OfType<Button>().Single(b => b.Text == "下一页").PerformClick();
                Assert.Equal(new[] { "新闻18", "新闻19", "新闻20" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));

                // An item without a title is shown but not stored; searching must pass over it.
                File.WriteAllText(address, "<rss version=\"2.0\"><channel><item><link>http://127.0.0.1/new</link></item></channel></rss>");
                // The label reports the one new item.
                WaitForFetch(rssForm);
                Assert.StartsWith("加载完成，获取新文章1篇", Find<Label>(rssForm, "labLoading").Text);
                Find<Button>(rssForm, "btnSearch").PerformClick();
                // The first page of the 20 stored matches is shown again.
                Assert.Equal(17, list.Items.Count);

                // Without the file, the next fetch fails and the label starts with 加载失败.
                File.Delete(address);
                WaitForFetch(rssForm);
                Assert.StartsWith("加载失败", Find<Label>(rssForm, "labLoading").Text);
            }
        }

        [Fact]
        public void OpenArticleGivesTheBrowserTheLinkAsOneArgument()
        {
            // Builds a fake "firefox" script in a folder placed first on PATH. The script writes
            // each argument on its own line to a temporary file, then renames it to .args, so the
            // poll never reads a half-written file. Any old .args is deleted so a stale file can't
            // end the wait.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser");
            string browser = Path.Combine(folder, "firefox");
            Directory.CreateDirectory(folder);
            File.Delete(browser + ".args");
            File.WriteAllText(browser, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.args\"\n");
            // The script needs the execute bit to be started, which requires a Unix-like system.
            Process.Start("chmod", "+x " + browser).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            Environment.SetEnvironmentVariable("BROWSER", "firefox");
            try
            {
                using (RssForm rssForm = new RssForm(AddFeed("http://127.0.0.1/a.xml", "http://127.0.0.1/第一篇 文章.html")))
                {
                    rssForm.Show();
                    ListView list = Find<ListView>(rssForm, "_lvRssList");
                    list.Items[0].Selected = true;
                    // Calls the private KeyPress handler with Enter (char 13), as if the user
                    // pressed Enter on the selected row.
                    typeof(RssForm).GetMethod("_lvRssList_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rssForm, new object[] { list, new KeyPressEventArgs((char)13) });
                }
                // The browser runs as a separate process, so this polls up to 10 s for its output.
                for (int i = 0; i < 200 && !File.Exists(browser + ".args"); i++) Thread.Sleep(50);
                // A link with a space and non-ASCII text must arrive as one unchanged argument; a
                // split link would give two lines.
                Assert.Equal(new[] { "http://127.0.0.1/第一篇 文章.html" }, File.ReadAllLines(browser + ".args"));
            }
            finally
            {
                // Restores PATH and clears BROWSER so later tests in this process don't reach the
                // fake browser.
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("BROWSER", null);
            }
        }
    }
}
