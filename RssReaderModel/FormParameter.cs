/*
 * Bundles three model lists (articles, catalogs, feed URLs) into one object so they can be passed
 * around together; each property stores the reference it is given, without copying, and stays null
 * until set.
 */
using System.Collections.Generic;

namespace RssReaderModel
{
    public class  FormParameter
    {
        private IList<RssArticleModel>  _RssArticleList;
        public IList<RssArticleModel> RssArticleList
        {
            get { return _RssArticleList; }
            set { _RssArticleList = value; }
        }

        private IList<RssCatalogMoudel> _RssCatalogList;
        public IList<RssCatalogMoudel> RssCatalogList
        {
            get { return _RssCatalogList; }
            set { _RssCatalogList = value; }
        }
        private IList<RssUrlModel> _RssUrlList;
        public IList<RssUrlModel> RssUrlList
        {
            get { return _RssUrlList; }
            set { _RssUrlList = value; }
        }
    }
}
