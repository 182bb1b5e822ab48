/*
 * Tests RssArticleBLL: reading RSS 2.0 and Atom feeds from a local file into article models,
 * merging fetched articles with stored ones, storing and deleting the articles of one feed, and
 * shrinking the database. The two GetWebArticle tests write XML to a file and pass its path where
 * a feed address goes. The remaining tests build articles in memory with the Article helper and
 * check the BLL's results through Get.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RssReaderBLL;
using RssReaderModel;
using Xunit;

namespace RssReader.Tests
{
    public class RssArticleBLLTests : DatabaseTest
    {
        private readonly RssArticleBLL _bll = new RssArticleBLL();

        /// <summary>
        /// Always uses the same file name, so each call replaces the feed written by the one
        /// before.
        /// </summary>
        private static string WriteFeed(string xml)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feed.xml");
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Title, URL and feed ID are the fields the AddList test varies to check which articles
        /// Add keeps.
        /// </summary>
        private static RssArticleModel Article(string title, string url, int rssId)
        {
            return new RssArticleModel { ArticleTitle = title, ArticleUrl = url, RssID = rssId, CreateTime = DateTime.Now };
        }

        [Fact]
        public void GetWebArticleReadsRssItems()
        {
            // Only the first item has a pubDate, so only its date is checked.
            string path = WriteFeed("<rss version=\"2.0\"><channel><title>c</title>"
                + "<item><title>第一篇</title><link>http://127.0.0.1/1</link><pubDate>Sun, 13 Dec 2026 08:00:00 GMT</pubDate></item>"
                + "<item><title>第二篇</title><link>http://127.0.0.1/2</link></item></channel></rss>");
            IList<RssArticleModel> list = _bll.GetWebArticle(path, 7);
            Assert.Equal(new[] { "第一篇", "第二篇" }, list.Select(a => a.ArticleTitle));
            Assert.Equal("http://127.0.0.1/1", list[0].ArticleUrl);
            // The pubDate is in GMT, so the expected value is that UTC instant in local time. For
            // example, 08:00 UTC is expected as 16:00 on a UTC+8 machine.
            Assert.Equal(new DateTime(2026, 12, 13, 8, 0, 0, DateTimeKind.Utc).ToLocalTime(), list[0].ArticleCreateTime);
            // The feed ID comes from GetWebArticle's second argument, 7, not from the XML.
            Assert.All(list, a => Assert.Equal(7, a.RssID));
        }

        [Fact]
        public void GetWebArticleReadsAtomEntries()
        {
            // The feed-level updated (2020) must be ignored. The entry's own updated and the href
            // attribute of its link are expected.
            string path = WriteFeed("<feed xmlns=\"http://www.w3.org/2005/Atom\"><title>c</title><updated>2020-01-01T00:00:00Z</updated>"
                + "<entry><title>原子</title><link href=\"http://127.0.0.1/atom\"/><updated>2026-12-12T10:00:00Z</updated></entry></feed>");
            RssArticleModel article = _bll.GetWebArticle(path, 3).Single();
            Assert.Equal("原子", article.ArticleTitle);
            Assert.Equal("http://127.0.0.1/atom", article.ArticleUrl);
            Assert.Equal(new DateTime(2026, 12, 12, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), article.ArticleCreateTime);
        }

        [Fact]
        public void MergeKeepsOnlyNewArticlesAheadOfTheOld()
        {
            IList<RssArticleModel> old = new List<RssArticleModel> { Article("a", "u1", 1), Article("b", "u2", 1) };
            // Matching is by URL, not title. The fetched u1 is already stored, so mergeCount is 1.
            // "b" at u9 counts as new despite the old "b". New articles come first in fetched
            // order, then the old ones: u3, u9, u1, u2.
            IList<RssArticleModel> fetched = new List<RssArticleModel> { Article("c", "u3", 1), Article("a", "u1", 1), Article("b", "u9", 1) };
            int mergeCount;
            IList<RssArticleModel> newAdd;
            IList<RssArticleModel> merged = _bll.Merge(fetched, old, out mergeCount, out newAdd);
            Assert.Equal(1, mergeCount);
            Assert.Equal(new[] { "u3", "u9" }, newAdd.Select(a => a.ArticleUrl));
            Assert.Equal(new[] { "u3", "u9", "u1", "u2" }, merged.Select(a => a.ArticleUrl));
        }

        [Fact]
        public void AddListStoresOnlyValidArticlesAndDeleteCountsThem()
        {
            // Only u1 and u5 have a title, a URL and a nonzero RssID. Add still returns true
            // although three are dropped.
            IList<RssArticleModel> list = new List<RssArticleModel>
            {
                Article("a", "u1", 4), Article("", "u2", 4), Article("c", null, 4), Article("d", "u4", 0), Article("e", "u5", 4)
            };
            Assert.True(_bll.Add(list));
            Assert.Equal(new[] { "u1", "u5" }, _bll.Get(4).Select(a => a.ArticleUrl).OrderBy(u => u));
            // A second feed's article shows that Delete removes only feed 4's rows.
            Assert.True(_bll.Add(new List<RssArticleModel> { Article("x", "u6", 5) }));

            int deleteCount;
            Assert.True(_bll.Delete(4, out deleteCount));
            Assert.Equal(2, deleteCount);
            Assert.Empty(_bll.Get(4));
            Assert.Single(_bll.Get(5));
        }

        [Fact]
        public void ReduceDataBaseKeepsTheData()
        {
            Assert.True(_bll.Add(new List<RssArticleModel> { Article("a", "u1", 1) }));
            // ReduceDataBase is static. The test only checks that stored rows survive it, with
            // Get() returning every article.
            BaseBLL.ReduceDataBase();
            Assert.Single(_bll.Get());
        }
    }
}
