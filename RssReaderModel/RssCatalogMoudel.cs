/*
 * Describes a catalog entry as plain get/set properties with no checks, so any value a caller
 * assigns, including null names or negative numbers, is stored and returned as is.
 */
namespace RssReaderModel
{
    public  class RssCatalogMoudel
    {
        
        private int _ID;
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _CatalogName;
        public string CatalogName
        {
            get { return _CatalogName; }
            set { _CatalogName  = value; }
        }
        private int _ParentID;
        public int ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }
        private int _ShowIndex;
        public int ShowIndex 
        {
            get { return _ShowIndex; }
            set { _ShowIndex = value; }
        }
        /// <summary>
        /// Held as its own string rather than read from a parent object, so it does not change when
        /// ParentID changes.
        /// </summary>
        private string  _ParentCatalogName;
        public string ParentCatalogName
        {
            get { return _ParentCatalogName; }
            set { _ParentCatalogName = value; }
        }
        private int _OrderInt;
        public int OrderInt
        {
            get { return _OrderInt; }
            set { _OrderInt = value; }
        }
    }
}
