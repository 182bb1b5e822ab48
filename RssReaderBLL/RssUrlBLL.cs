/*
 * Input-checking wrapper over RssUrlDAL for feed subscriptions: rejects blank URLs or display
 * names and non-positive IDs before forwarding, and parses comma-separated ID strings. IsExist
 * treats a blank URL as already existing, so a duplicate check before saving fails for it.
 */
using System;
using System.Collections.Generic;
using RssReaderModel;
using RssReaderDAL;

namespace RssReaderBLL
{
    public class RssUrlBLL
    {
        public IList<RssUrlModel> Get()
        {
            return RssUrlDAL.Get();
        }

        public IList<RssUrlModel> Get(int ID)
        {
            if (ID <= 0)
            {
                return null;
            }
            return RssUrlDAL.Get(ID);
        }

        /// <summary>
        /// Both the feed URL and its display name are required, and Edit applies the same rule.
        /// </summary>
        public bool Add(RssUrlModel rss)
        {
            if (rss == null || String.IsNullOrEmpty(rss.RssUrl) || String.IsNullOrEmpty(rss.ShowName))
            {
                return false;
            }
            return RssUrlDAL.Add(rss);
        }

        public bool Edit(RssUrlModel rss)
        {
            if (rss == null || String.IsNullOrEmpty(rss.RssUrl) || String.IsNullOrEmpty(rss.ShowName))
            {
                return false;
            }
            return RssUrlDAL.Edit(rss);
        }

        /// <summary>
        /// The ID list is passed on unchanged, zeros included.
        /// </summary>
        public bool Delete(IList<int> IDList)
        {
            if (IDList.Count == 0)
            {
                return false;
            }
            return RssUrlDAL.Delete(IDList);
        }

        public bool Delete(int id)
        {
            if (id <= 0)
            {
                return false;
            }
            return RssUrlDAL.Delete(id);
        }

        public bool Delete(string ids)
        {
            if (String.IsNullOrEmpty(ids))
            {
                return false;
            }
            IList<int> list = new List<int>();
            // Unparsable pieces are skipped; if none parse, an empty list still goes to
            // RssUrlDAL.Delete.
            foreach (string str in ids.Split(','))
            {
                int i = 0;
                if (Int32.TryParse(str, out i))
                {
                    list.Add(i);
                }
            }
            return RssUrlDAL.Delete(list);
        }

        public bool IsExist(string rssUrl)
        {
            // A blank URL reports as existing without querying, so a duplicate check rejects it.
            if (String.IsNullOrEmpty(rssUrl))
            {
                return true;
            }
            return RssUrlDAL.IsExist(rssUrl);
        }

        /// <summary>
        /// 判断RSS地址是否存在 编辑时排除自己
        /// </summary>
        public bool IsExist(string rssUrl, int myselfID)
        {
            // With ID 0 there is no record to exclude, so the single-argument check is used; a
            // blank URL reports true on both paths.
            if (myselfID == 0)
            {
                return IsExist(rssUrl);
            }
            if (String.IsNullOrEmpty(rssUrl))
            {
                return true;
            }
            return RssUrlDAL.IsExist(rssUrl, myselfID);
        }
    }
}
