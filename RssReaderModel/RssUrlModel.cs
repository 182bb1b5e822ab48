/*
 * Holds one feed entry's data as plain get/set properties with no validation. Several members
 * carry overlapping information: ParentID, the RssCatalogMoudel object and CatalogName, and also
 * CreateTime and CreateTimeStr. Nothing in the class keeps these consistent, so whoever fills the
 * object must set each one.
 */
using System;

namespace RssReaderModel
{
    public class  RssUrlModel
    {
        private int _ID;
        public int ID 
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _RssUrl;
        public string RssUrl
        {
            get { return _RssUrl; }
            set { _RssUrl = value; }
        }
        private string _ShowName;
        public string ShowName
        {
            get { return _ShowName; }
            set { _ShowName = value; }
        }
        private DateTime _CreateTime;
        public DateTime CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; }
        }
        private int _ParentID;
        public int ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }
        /// <summary>
        /// Independent of CreateTime: assigning CreateTime does not produce this text, and it stays
        /// null until set directly.
        /// </summary>
        private string _CreateTimeStr;
        public string CreateTimeStr
        {
            get { return _CreateTimeStr; }
            set { _CreateTimeStr = value; }
        }
        private int _ShowIndex;
        public int ShowIndex
        {
            get { return _ShowIndex; }
            set { _ShowIndex = value; }
        }
        /// <summary>
        /// Starts null, so reading its members before assignment throws a NullReferenceException,
        /// while ParentID and CatalogName still hold their own values.
        /// </summary>
        private RssCatalogMoudel _RssCatalogMoudel;
        public RssCatalogMoudel RssCatalogMoudel
        {
            get { return _RssCatalogMoudel; }
            set { _RssCatalogMoudel = value; }
        }
        private string _CatalogName;
        public string CatalogName
        {
            get { return _CatalogName; }
            set { _CatalogName = value; }
        }
        private int _OrderInt;
        public int OrderInt
        {
            get { return _OrderInt; }
            set { _OrderInt = value; }
        }
        /// <summary>
        /// A plain stored count that defaults to 0; it is not computed from any article list here.
        /// </summary>
        private int _ArticleCount;
        public int ArticleCount
        {
            get { return _ArticleCount; }
            set { _ArticleCount = value; }
        }
    }
}
