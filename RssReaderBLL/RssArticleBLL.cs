/*
 * Business rules for feed articles: reads articles through RssArticleDAL, checks and filters input
 * before adds and deletes, downloads and parses a feed into article models, and merges a freshly
 * fetched list with a stored one. GetWebArticle produces unsaved models tagged with the given feed
 * ID. Merge separates the ones not already present in an older list. Several methods edit the list
 * they are given in place, so callers see the filtered or trimmed list afterward.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RssReaderModel;
using RssReaderDAL;

namespace RssReaderBLL
{
    public class RssArticleBLL
    {
        /// <summary>
        /// 获取所有RSS文章
        /// </summary>
        /// <returns>IList</returns>
        public IList<RssArticleModel> Get()
        {
            return RssArticleDAL.Get();
        }

        /// <summary>
        /// 获取属于某个RSS的所有文章 如果为空则表示没有相关文章
        /// </summary>
        /// <param name="rssID">Rss ID</param>
        /// <returns>IList 如果为空则表示没有相关文章</returns>
        public IList<RssArticleModel> Get(int rssID)
        {
            // Zero or negative IDs never reach the data layer, and callers get null rather than an
            // empty list, so they must check for null.
            if (rssID > 0)
            {
                return RssArticleDAL.Get(rssID);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 通过Rss地址获得文章的标题和网址 抛出异常表明Rss连接可能不可用
        /// </summary>
        public IList<RssArticleModel> GetWebArticle(string rssUrl, int rssID)
        {
            // The whole feed is loaded into memory, and a network or XML error propagates to the
            // caller as an exception with nothing returned.
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            // DTDs are skipped and no external entities or schemas are resolved, both on the
            // document and on the reader that feeds it.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(rssUrl, settings))
            {
                xd.Load(reader);
            }
            // GetElementsByTagName matches by qualified name at any depth, so RSS items are found
            // under channel without walking the tree.
            XmlNodeList root = xd.GetElementsByTagName("item");
            if (root.Count == 0)
                root = xd.GetElementsByTagName("entry");//如果找不到item节点 则可能是Atom格式 尝试寻找entry节点
            IList<RssArticleModel> rssList = new List<RssArticleModel>();
            // Each item becomes one model even when it has no title or link; incomplete ones are
            // dropped later by Add(IList).
            foreach (XmlNode item in root)
            {
                RssArticleModel rssModel = new RssArticleModel();
                // CreateTime records when the article was fetched, separate from
                // ArticleCreateTime, which comes from the feed itself.
                rssModel.CreateTime = DateTime.Now;
                rssModel.RssID = rssID;
                foreach (XmlNode itemInfo in item.ChildNodes)
                {
                    // Only element names matter; text and other non-element children fall into
                    // default and are ignored.
                    switch (itemInfo.Name)
                    {
                        case "title":
                            rssModel.ArticleTitle = itemInfo.InnerText;
                            break;
                        case "link":
                            rssModel.ArticleUrl = itemInfo.InnerText;
                            // Atom writes links as empty elements with the address in an href
                            // attribute; when several link elements exist, later ones overwrite
                            // earlier ones.
                            if (String.IsNullOrEmpty(rssModel.ArticleUrl))//如果为空表示网址可能在href属性中
                            {
                                XmlAttribute href = itemInfo.Attributes["href"];
                                if (href != null)
                                {
                                    rssModel.ArticleUrl = href.Value;
                                }
                            }
                            break;
                        case "pubDate":
                            DateTime dt = new DateTime();
                            // On a parse failure TryParse sets dt to DateTime.MinValue, which
                            // equals new DateTime(), so the fallback dates below can still fill it
                            // in.
                            DateTime.TryParse(itemInfo.InnerText,out dt);//转换失败则返回最小日期
                            rssModel.ArticleCreateTime = dt;
                            break;
                        case "author":
                            break;
                        case "description":
                            break;
                        case "category":
                            break;
                        default:
                            // These date names are fallbacks: only the first one that parses fills
                            // ArticleCreateTime, and a later pubDate still overwrites it. For
                            // example, a valid updated followed by a valid published keeps
                            // updated.
                            if (itemInfo.Name == "lastBuildDate" || itemInfo.Name == "published" || itemInfo.Name == "updated")
                            {
                                if (rssModel.ArticleCreateTime == new DateTime())
                                {
                                    DateTime dat = new DateTime();
                                    DateTime.TryParse(itemInfo.InnerText, out dat);//转换失败则返回最小日期
                                    rssModel.ArticleCreateTime = dat;
                                }
                            }
                            break;
                    }
                }
                rssList.Add(rssModel);
            }
            return rssList;
        }

        /// <summary>
        /// 新添加一篇文章文章 false则文章添加失败
        /// </summary>
        /// <param name="article">要添加的文章</param>
        /// <returns>true false</returns>
        public bool Add(RssArticleModel article)
        {
            // An article without a URL is rejected before the data layer is called; the title is
            // not checked here, unlike in the batch overload.
            if (article == null || String.IsNullOrEmpty(article.ArticleUrl))
            {
                return false;
            }
            return RssArticleDAL.Add(article);
        }

        /// <summary>
        /// 批量添加文章 false则文章添加失败
        /// </summary>
        /// <param name="list">要添加的所有文章集合</param>
        /// <returns>true false</returns>
        public bool Add(IList<RssArticleModel> list)
        {
            // Only a list that starts empty is rejected; if filtering removes every article, the
            // now empty list is still passed to RssArticleDAL.Add.
            if (list.Count == 0)
            {
                return false;
            }
            // Walking backwards keeps indexes valid while RemoveAt shifts later items, and the
            // caller's own list loses the rejected articles.
            for (int i = list.Count - 1; i >= 0; i--)//把无效的文章从集合删除
            {
                // An article is kept only with a title, a URL and a nonzero feed ID.
                if (String.IsNullOrEmpty(list[i].ArticleTitle) || String.IsNullOrEmpty(list[i].ArticleUrl) || list[i].RssID==0)
                {
                    list.RemoveAt(i);
                }
            }
            return RssArticleDAL.Add(list);
        }

        /// <summary>
        /// 根据ID批量删除文章
        /// </summary>
        /// <param name="IDList">要删除的ID集合</param>
        /// <returns>true false</returns>
        public bool Delete(IList<int> IDList)
        {
            if (IDList.Count == 0)
            {
                return false;
            }
            for (int i = IDList.Count - 1; i >= 0; i--)//把无效的ID从集合删除
            {
                // Only zero is dropped; negative IDs are passed on unchanged.
                if (IDList[i] == 0)
                {
                    IDList.RemoveAt(i);
                }
            }
            return RssArticleDAL.Delete(IDList);
        }

        /// <summary>
        /// 根据ID批量删除文章 ID之间以逗号隔开 如 1,20,3,99
        /// </summary>
        /// <returns>true false</returns>
        public bool Delete(string ids)
        {
            if (String.IsNullOrEmpty(ids))
            {
                return false;
            }
            IList<int> list = new List<int>();
            // Pieces that are not integers are skipped silently, so "1,,x,20" yields 1 and 20.
            // Zero and negative values are kept, and if nothing parses an empty list is still sent
            // to the data layer.
            foreach (string str in ids.Split(','))
            {
                int i = 0;
                if (Int32.TryParse(str,out i))
                {
                    list.Add(i);
                }
            }
            return RssArticleDAL.Delete(list);
        }
        
        /// <summary>
        /// 根据ID删除单个文章
        /// </summary>
        /// <param name="id">要删除的文章ID</param>
        /// <returns>true false</returns>
        public bool Delete(int id)
        {
            if (id <= 0)
            {
                return false;
            }
            return RssArticleDAL.Delete(id);
        }
        
        /// <summary>
        /// 根据ID删除单个文章 并返回删除的写数
        /// </summary>
        /// <param name="id">要删除的文章ID</param>
        /// <param name="deleteCount">返回删除的写数</param>
        /// <returns>true false</returns>
        public bool Delete(int id, out int deleteCount)
        {
            // Assigned first because an out parameter must be set on every path, so an early false
            // reports zero deletions.
            deleteCount = 0;
            if (id <= 0)
            {
                return false;
            }
            return RssArticleDAL.Delete(id, out deleteCount);
        }
        
        /// <summary>
        /// 合并文章 清除重复文章 并返回合并后的总列表
        /// </summary>
        /// <param name="newList">新的列表</param>
        /// <param name="oldList">旧的列表</param>
        /// <param name="mergeCount">返回删除的重复记录数</param>
        /// <param name="newAddList">返回新增的文章集合</param>
        /// <returns>返回合并后的总列表</returns>
        public IList<RssArticleModel> Merge(IList<RssArticleModel> newList, IList<RssArticleModel> oldList, out int mergeCount,
                    out IList<RssArticleModel> newAddList)
        {
            mergeCount = 0;
            newAddList = new List<RssArticleModel>();
            // Walks newList backwards so RemoveAt does not skip the next item; duplicates are
            // removed from the caller's newList itself.
            for (int i = newList.Count - 1; i >= 0; i--)
            {
                bool isSameContent = false;//false则表示没有重复的文章 ture则表示重复文章
                foreach (RssArticleModel oldItem in oldList)
                {
                    // Two articles count as the same only when both title and URL are equal as
                    // exact, case-sensitive strings; each new item is compared against the whole
                    // oldList.
                    if (newList[i].ArticleTitle == oldItem.ArticleTitle && newList[i].ArticleUrl == oldItem.ArticleUrl)
                    {
                        isSameContent = true;
                        break;
                    }
                }
                if (isSameContent)
                {
                    mergeCount++;
                    newList.RemoveAt(i);//重复的文章被从新文章列表中剔除 只入旧文件记录
                }
            }
            // Worked example: newList A,B,C and oldList B,D give mergeCount 1, newAddList A,C and
            // a result of A,C,B,D, with new items first in their original order.
            IList<RssArticleModel> retList = new List<RssArticleModel>();
            //上面的循环处理完毕后 newList里剩余的文章都是原来没有的了 放在旧文章列表前即可
            foreach (RssArticleModel item in newList)
            {
                retList.Add(item);
                newAddList.Add(item);
            }
            foreach (RssArticleModel item in oldList)
            {
                retList.Add(item);
            }
            return retList;
        }
    }
}
