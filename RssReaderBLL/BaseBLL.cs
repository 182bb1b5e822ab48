/*
 * Forwards the ReduceDataBase request straight to BaseDAL, adding no checks.
 */
namespace RssReaderBLL
{
    public class BaseBLL
    {
        /// <summary>
        /// 数据库瘦身
        /// </summary>
        public static void ReduceDataBase()
        {
            RssReaderDAL.BaseDAL.ReduceDataBase();
        }
    }
}
