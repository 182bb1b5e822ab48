/*
 * Tests RssCatalogBLL's catalog tree, where ParentID 0 marks a top-level catalog. It covers add,
 * edit, delete, the refusal of an empty name, and IsSonNode's ancestor check. Add only returns a
 * bool, so AddCatalog looks the new ID up by name, and names must differ within a test.
 */
using System.Linq;
using RssReaderBLL;
using RssReaderModel;
using Xunit;

namespace RssReader.Tests
{
    public class RssCatalogBLLTests : DatabaseTest
    {
        private readonly RssCatalogBLL _bll = new RssCatalogBLL();

        private int AddCatalog(string name, int parentId)
        {
            Assert.True(_bll.Add(new RssCatalogMoudel { CatalogName = name, ParentID = parentId }));
            return _bll.Get().Single(c => c.CatalogName == name).ID;
        }

        [Fact]
        public void AddEditDeleteCatalog()
        {
            int top = AddCatalog("技术", 0);
            int sub = AddCatalog("编程", top);
            // GetOne fills ParentCatalogName from the parent catalog's row.
            Assert.Equal("技术", _bll.GetOne(sub).ParentCatalogName);

            RssCatalogMoudel catalog = _bll.GetOne(sub);
            catalog.CatalogName = "开发";
            // Setting ParentID to 0 moves the catalog to the top level.
            catalog.ParentID = 0;
            catalog.OrderInt = 3;
            Assert.True(_bll.Edit(catalog));
            RssCatalogMoudel edited = _bll.GetOne(sub);
            Assert.Equal("开发", edited.CatalogName);
            Assert.Equal(0, edited.ParentID);
            Assert.Equal(3, edited.OrderInt);

            Assert.True(_bll.Delete(sub));
            // GetOne returns null once the ID is gone.
            Assert.Null(_bll.GetOne(sub));
            Assert.False(_bll.Add(new RssCatalogMoudel { CatalogName = "" }));
            // Only the top catalog remains, so neither the deleted child nor the refused
            // empty-named catalog is stored.
            Assert.Equal(top, _bll.Get().Single().ID);
        }

        [Fact]
        public void IsSonNodeFindsDescendantsAtAnyDepth()
        {
            int a = AddCatalog("a", 0);
            int b = AddCatalog("b", a);
            int c = AddCatalog("c", b);
            int other = AddCatalog("other", 0);
            // IsSonNode(ancestor, candidate) holds for a child and a grandchild. It is false when
            // the two are reversed, when both are the same node, and for an unrelated root.
            Assert.True(_bll.IsSonNode(a, b));
            Assert.True(_bll.IsSonNode(a, c));
            Assert.False(_bll.IsSonNode(c, a));
            Assert.False(_bll.IsSonNode(a, a));
            Assert.False(_bll.IsSonNode(a, other));
        }
    }
}
