/*
 * Tests RssUrlBLL's stored feeds: adding, reading one feed with its catalog name filled in,
 * editing, deleting by one ID or several, the duplicate-address check, and refusing a feed without
 * a name or address. AddFeed finds the new ID by address, so each test uses distinct addresses.
 */
using System;
using System.Linq;
using RssReaderBLL;
using RssReaderModel;
using Xunit;

namespace RssReader.Tests
{
    public class RssUrlBLLTests : DatabaseTest
    {
        private readonly RssUrlBLL _bll = new RssUrlBLL();

        private int AddFeed(string name, string url, int parentId = 0)
        {
            Assert.True(_bll.Add(new RssUrlModel { ShowName = name, RssUrl = url, ParentID = parentId, CreateTime = DateTime.Now }));
            return _bll.Get().Single(r => r.RssUrl == url).ID;
        }

        [Fact]
        public void AddEditDeleteFeed()
        {
            // Add's result isn't asserted here; the Single on the next line fails if nothing was
            // stored.
            new RssCatalogBLL().Add(new RssCatalogMoudel { CatalogName = "新闻" });
            int catalogId = new RssCatalogBLL().Get().Single().ID;
            int id = AddFeed("示例", "http://127.0.0.1/a.xml", catalogId);
            // Get(id) returns a list. CatalogName comes from the catalog whose ID is the feed's
            // ParentID.
            Assert.Equal("新闻", _bll.Get(id).Single().CatalogName);

            RssUrlModel feed = _bll.Get(id).Single();
            feed.ShowName = "改名";
            feed.OrderInt = 5;
            Assert.True(_bll.Edit(feed));
            RssUrlModel edited = _bll.Get(id).Single();
            Assert.Equal("改名", edited.ShowName);
            Assert.Equal(5, edited.OrderInt);

            Assert.True(_bll.Delete(id));
            Assert.Empty(_bll.Get());
        }

        [Fact]
        public void DeleteSeveralKeepsTheRest()
        {
            int a = AddFeed("a", "http://127.0.0.1/a.xml");
            int b = AddFeed("b", "http://127.0.0.1/b.xml");
            int c = AddFeed("c", "http://127.0.0.1/c.xml");
            // The string overload takes comma-separated IDs, e.g. "1,2".
            Assert.True(_bll.Delete(a + "," + b));
            Assert.Equal(c, _bll.Get().Single().ID);
        }

        [Fact]
        public void DuplicateCheckLeavesTheFeedItselfOut()
        {
            int a = AddFeed("a", "http://127.0.0.1/a.xml");
            int b = AddFeed("b", "http://127.0.0.1/b.xml");
            // IsExist(address, id) leaves out the feed with that ID, so a feed being edited
            // doesn't clash with its own address. Passing 0 leaves none out, so a's address is
            // found.
            Assert.True(_bll.IsExist("http://127.0.0.1/a.xml", 0));
            Assert.False(_bll.IsExist("http://127.0.0.1/a.xml", a));
            Assert.True(_bll.IsExist("http://127.0.0.1/a.xml", b));
            Assert.False(_bll.IsExist("http://127.0.0.1/new.xml", 0));
        }

        [Fact]
        public void EmptyNameOrAddressIsRefused()
        {
            // A feed with an empty name or a null address makes Add return false and store
            // nothing.
            Assert.False(_bll.Add(new RssUrlModel { ShowName = "", RssUrl = "http://127.0.0.1/a.xml" }));
            Assert.False(_bll.Add(new RssUrlModel { ShowName = "a", RssUrl = null }));
            Assert.Empty(_bll.Get());
        }
    }
}
