using RssReaderDAL.SQLHelper;

namespace RssReaderDAL
{
    /// <summary>
    /// 数据库维护
    /// </summary>
    public class BaseDAL
    {
        /// <summary>
        /// 数据库瘦身
        /// </summary>
        public static void ReduceDataBase()
        {
            SQLiteHelper.ExecuteSql("VACUUM");
        }
    }
}
