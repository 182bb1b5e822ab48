/*
 * Holds one article's data as plain get/set properties with no validation or conversion, so
 * whatever a caller assigns is returned unchanged.
 */
using System;

namespace RssReaderModel
{
    public class  RssArticleModel
    {
        private int _ID;
        public int ID
        {
            get{return _ID;}
            set { _ID = value; }
        }
        private string _ArticleTitle;
        public string ArticleTitle
        {
            get { return _ArticleTitle; }
            set { _ArticleTitle  = value; }
        }
        private string _ArticleUrl;
        public string ArticleUrl
        {
            get { return _ArticleUrl ; }
            set { _ArticleUrl = value; }
        }
        /// <summary>
        /// Starts as DateTime.MinValue until assigned, since DateTime is a value type.
        /// </summary>
        private DateTime _ArticleCreateTime;
        public DateTime ArticleCreateTime
        {
            get { return _ArticleCreateTime; }
            set { _ArticleCreateTime = value; }
        }

        /// <summary>
        /// An int, so it reads 0 until assigned.
        /// </summary>
        private int _RssID;
        public int RssID
        {
            get { return _RssID; }
            set { _RssID = value; }
        }
        /// <summary>
        /// Stored apart from ArticleCreateTime; assigning one never changes the other.
        /// </summary>
        private DateTime _CreateTime;
        public DateTime CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; }
        }
    }
}
