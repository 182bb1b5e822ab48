/*
 * Stores and looks up feed addresses in the UserRssUrl table, each filed under a UserRssCatalog
 * row through ParentID. The readers join the catalog table to attach the catalog's name to each
 * RssUrlModel, both as CatalogName and inside a new RssCatalogMoudel. Add and Edit go through
 * ExecuteSqlTran, and the deletes go through ExecuteSql. The two IsExist overloads count matching
 * addresses with GetScalar, so callers can check for duplicates before adding or editing. Nothing
 * is kept between calls.
 */
using RssReaderDAL.SQLHelper;
using RssReaderModel;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace RssReaderDAL
{
    public class RssUrlDAL
    {
        /// <summary>
        /// 得到所有的Rss地址列表
        /// </summary>
        /// <returns></returns>
        public static IList<RssUrlModel> Get()
        {
            IList<RssUrlModel> list = new List<RssUrlModel>();
            // The LEFT JOIN keeps feeds whose ParentID matches no catalog. Rows are sorted by
            // ParentID ascending, then OrderInt descending, so the feeds of one catalog sit
            // together with the highest OrderInt first.
            string sql = string.Format("SELECT r.*,c.CatalogName FROM [UserRssUrl] r LEFT JOIN [UserRssCatalog] c ON r.ParentID = c.ID  ORDER BY r.ParentID ASC,r.OrderInt DESC");

            try
            {
                using (SQLiteDataReader reader = SQLiteHelper.ExecuteReader(sql))
                {
                    while (reader.Read())
                    {
                        RssUrlModel model = new RssUrlModel();
                        model.ID = reader["ID"] != DBNull.Value ? Convert.ToInt32(reader["ID"]) : 0;
                        model.RssUrl = reader["RssUrl"] != DBNull.Value ? reader["RssUrl"].ToString() : null;
                        model.ShowName = reader["ShowName"] != DBNull.Value ? reader["ShowName"].ToString() : null;
                        model.ParentID = reader["ParentID"] != DBNull.Value ? Convert.ToInt32(reader["ParentID"]) : 0;
                        model.CreateTime = reader["CreateTime"] != DBNull.Value ? Convert.ToDateTime(reader["CreateTime"]) : DateTime.MinValue;
                        model.OrderInt = reader["OrderInt"] != DBNull.Value ? Convert.ToInt32(reader["OrderInt"]) : 0;
                        // The nested RssCatalogMoudel is created and both name fields are set only
                        // when the join found a catalog. Only its CatalogName is filled, and its
                        // ID and other fields are not assigned here. For a feed with no matching
                        // catalog, this loop touches neither property.
                        if (reader["CatalogName"] != DBNull.Value)
                        {
                            model.RssCatalogMoudel = new RssCatalogMoudel();
                            model.RssCatalogMoudel.CatalogName = reader["CatalogName"].ToString();
                            model.CatalogName= reader["CatalogName"].ToString();
                        }
                        list.Add(model);
                    }
                    return list;
                }
            }
            catch (Exception)
            {
                // Any exception during the query or conversion returns null instead of a partial
                // list.
                return null;
            }
        }

        /// <summary>
        /// 得到Rss地址列表根据ID
        /// </summary>
        /// <returns></returns>
        public static IList<RssUrlModel> Get(int ID)
        {
            IList<RssUrlModel> list = new List<RssUrlModel>();
            // Uses the same mapping as Get(), filtered on the feed's own ID. The result is a list
            // that is empty when no feed has this ID.
            string sql = string.Format("SELECT r.*,c.CatalogName FROM [UserRssUrl] r LEFT JOIN [UserRssCatalog] c ON r.ParentID = c.ID WHERE r.ID=@ID ORDER BY r.ParentID ASC,r.OrderInt DESC");

            try
            {
                using (SQLiteDataReader reader = SQLiteHelper.ExecuteReader(sql, new SQLiteParameter[] { new SQLiteParameter("@ID", ID) }))
                {
                    while (reader.Read())
                    {
                        RssUrlModel model = new RssUrlModel();
                        model.ID = reader["ID"] != DBNull.Value ? Convert.ToInt32(reader["ID"]) : 0;
                        model.RssUrl = reader["RssUrl"] != DBNull.Value ? reader["RssUrl"].ToString() : null;
                        model.ShowName = reader["ShowName"] != DBNull.Value ? reader["ShowName"].ToString() : null;
                        model.ParentID = reader["ParentID"] != DBNull.Value ? Convert.ToInt32(reader["ParentID"]) : 0;
                        model.CreateTime = reader["CreateTime"] != DBNull.Value ? Convert.ToDateTime(reader["CreateTime"]) : DateTime.MinValue;
                        model.OrderInt = reader["OrderInt"] != DBNull.Value ? Convert.ToInt32(reader["OrderInt"]) : 0;
                        if (reader["CatalogName"] != DBNull.Value)
                        {
                            model.RssCatalogMoudel = new RssCatalogMoudel();
                            model.RssCatalogMoudel.CatalogName = reader["CatalogName"].ToString();
                            model.CatalogName = reader["CatalogName"].ToString();
                        }
                        list.Add(model);
                    }
                    return list;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 添加Rss地址
        /// </summary>
        /// <returns></returns>
        public static bool Add(RssUrlModel rss)
        {
            Dictionary<string, SQLiteParameter[]> dic = new Dictionary<string, SQLiteParameter[]>();
            SQLiteParameter[] parameter = null;

            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@RssUrl",rss.RssUrl),
            new SQLiteParameter("@ShowName",rss.ShowName),
            new SQLiteParameter("@ParentID",rss.ParentID),
            new SQLiteParameter("@CreateTime",rss.CreateTime),
            new SQLiteParameter("@OrderInt",rss.OrderInt),
            };

            // CreateTime is taken from the model as passed in; this method does not set it.
            dic.Add("INSERT INTO [UserRssUrl] (RssUrl,ShowName,ParentID,CreateTime,OrderInt) VALUES (@RssUrl,@ShowName,@ParentID,@CreateTime,@OrderInt)", parameter);

            // A return of 0 or less from ExecuteSqlTran becomes false.
            int result = SQLiteHelper.ExecuteSqlTran(dic);
            if (result <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 修改Rss
        /// </summary>
        /// <returns></returns>
        public static bool Edit(RssUrlModel rss)
        {
            Dictionary<string, SQLiteParameter[]> dic = new Dictionary<string, SQLiteParameter[]>();

            // CreateTime is not in the SET list, so an edit keeps the time stored when the feed
            // was added. RssUrl, ShowName, ParentID and OrderInt are all overwritten with the
            // model's values.
            string sql = "UPDATE [UserRssUrl] SET RssUrl=@RssUrl,ShowName=@ShowName,ParentID=@ParentID,OrderInt=@OrderInt WHERE ID=@ID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@RssUrl",rss.RssUrl),
            new SQLiteParameter("@ShowName",rss.ShowName),
            new SQLiteParameter("@ParentID",rss.ParentID),
            new SQLiteParameter("@OrderInt",rss.OrderInt),
            new SQLiteParameter("@ID",rss.ID),
            };
            dic.Add(sql, parameter);

            int result = SQLiteHelper.ExecuteSqlTran(dic);
            if (result <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 删除Rss地址 多删
        /// </summary>
        /// <param name="IDList">Rss ID</param>
        /// <returns>是否删除成功</returns>
        public static bool Delete(IList<int> IDList)
        {
            StringBuilder listStr = new StringBuilder();
            string sql = "DELETE FROM [UserRssUrl] WHERE ID IN ({0})";
            foreach (int id in IDList)
            {
                // Comma-joins the IDs and trims the last comma below, so 3 and 8 give IN (3,8). An
                // empty list returns false before any SQL runs.
                listStr.Append(id.ToString() + ",");
            }
            if (listStr == null || listStr.Length == 0)
            {
                return false;
            }
            listStr.Remove(listStr.Length - 1, 1);
            // The value ExecuteSql returns is not checked, so true only means the statement was
            // issued.
            SQLiteHelper.ExecuteSql(string.Format(sql, listStr.ToString()));
            return true;
        }

        /// <summary>
        /// 删除Rss地址
        /// </summary>
        /// <param name="id">要删除的ID</param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            string sql = "DELETE FROM [UserRssUrl] WHERE ID=@ID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@ID",id),
            };
            SQLiteHelper.ExecuteSql(sql, parameter);
            // Returns true whether or not a feed with this ID existed.
            return true;
        }

        /// <summary>
        /// 判断某个地址是否存在
        /// </summary>
        /// <param name="rssUrl"></param>
        /// <returns></returns>
        public static bool IsExist(string rssUrl)
        {
            // Matching uses the = operator on the whole stored text, not a prefix or a pattern.
            string sql = "SELECT COUNT(*) FROM [UserRssUrl] WHERE RssUrl = @RssUrl";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] { new SQLiteParameter("@RssUrl", rssUrl) };

            int result = SQLiteHelper.GetScalar(sql, parameter);
            // Any count above 0 means the address is already stored.
            if (result <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断某个地址是否存在
        /// </summary>
        /// <param name="rssUrl"></param>
        /// <param name="myselfID"></param>
        /// <returns></returns>
        public static bool IsExist(string rssUrl,int myselfID)
        {
            // Excludes the row being edited. When feed 7 is saved with its own unchanged URL, its
            // row is skipped, the count is 0 and the result is false. If feed 4 already holds that
            // URL, the count is 1 and the result is true.
            string sql = "SELECT COUNT(*) FROM [UserRssUrl] WHERE RssUrl = @RssUrl AND ID!=@ID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] { 
                new SQLiteParameter("@RssUrl", rssUrl) ,
                new SQLiteParameter("@ID", myselfID) ,
            };

            // GetScalar's value is treated as the row count, and 0 or less gives false.
            int result = SQLiteHelper.GetScalar(sql, parameter);
            if (result <= 0)
            {
                return false;
            }
            return true;
        }

    }
}
