/*
 * Reads and changes rows of the UserRssCatalog table, a catalog tree in which each row points to
 * its parent through ParentID. The two readers join the table to itself to fetch the parent's name
 * with each row. They map the result to RssCatalogMoudel, turning NULL columns into 0 or null. Add
 * and Edit send one parameterized statement through ExecuteSqlTran, and the deletes call
 * ExecuteSql directly. No state is kept between calls.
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
    public class RssCatalogDAL
    {
        #region Rss Catalog
        /// <summary>
        /// 获取全部
        /// </summary>
        /// <returns></returns>
        public static IList<RssCatalogMoudel> Get()
        {
            IList<RssCatalogMoudel> catalogList = new List<RssCatalogMoudel>();
            // The LEFT JOIN keeps catalogs whose ParentID matches no row, such as top-level
            // entries, with ParentCatalogName NULL. The alias keeps the parent's CatalogName from
            // clashing with the row's own column. Rows are sorted by ParentID ascending and,
            // within a parent, by OrderInt descending, so OrderInt 5 is listed before 2.
            string sql = string.Format("SELECT a.*,b.CatalogName as 'ParentCatalogName' FROM [UserRssCatalog] a LEFT JOIN [UserRssCatalog] b ON a.ParentID = b.ID ORDER BY a.ParentID ASC,a.OrderInt DESC");
            try
            {
                using (SQLiteDataReader reader = SQLiteHelper.ExecuteReader(sql))
                {
                    while (reader.Read())
                    {
                        RssCatalogMoudel model = new RssCatalogMoudel();
                        model.ID = reader["ID"] != DBNull.Value ? Convert.ToInt32(reader["ID"]) : 0;
                        model.CatalogName = reader["CatalogName"] != DBNull.Value ? reader["CatalogName"].ToString() : null;
                        model.ParentID = reader["ParentID"] != DBNull.Value ? Convert.ToInt32(reader["ParentID"]) : 0;
                        // A NULL here means the join found no parent row, and the name is left
                        // null.
                        model.ParentCatalogName = reader["ParentCatalogName"] != DBNull.Value ? reader["ParentCatalogName"].ToString() : null;
                        model.OrderInt = reader["OrderInt"] != DBNull.Value ? Convert.ToInt32(reader["OrderInt"]) : 0;
                        catalogList.Add(model);
                    }
                    return catalogList;
                }
            }
            catch (Exception)
            {
                // Any exception returns null rather than an empty list. So null signals failure
                // and an empty list signals no rows.
                return null;
            }
        }

        /// <summary>
        /// 获得分类根据ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static IList<RssCatalogMoudel> Get(int id)
        {
            IList<RssCatalogMoudel> catalogList = new List<RssCatalogMoudel>();
            // Returns a list, not a single model, and it is empty when no catalog has this ID. The
            // same join and ordering as Get() apply.
            string sql = string.Format("SELECT a.*,b.CatalogName as 'ParentCatalogName' FROM [UserRssCatalog] a LEFT JOIN [UserRssCatalog] b ON a.ParentID = b.ID WHERE a.ID=@ID ORDER BY a.ParentID ASC,a.OrderInt DESC");
            try
            {
                using (SQLiteDataReader reader = SQLiteHelper.ExecuteReader(sql, new SQLiteParameter[]{new SQLiteParameter("@ID",id)}))
                {
                    while (reader.Read())
                    {
                        RssCatalogMoudel model = new RssCatalogMoudel();
                        model.ID = reader["ID"] != DBNull.Value ? Convert.ToInt32(reader["ID"]) : 0;
                        model.CatalogName = reader["CatalogName"] != DBNull.Value ? reader["CatalogName"].ToString() : null;
                        model.ParentID = reader["ParentID"] != DBNull.Value ? Convert.ToInt32(reader["ParentID"]) : 0;
                        model.ParentCatalogName = reader["ParentCatalogName"] != DBNull.Value ? reader["ParentCatalogName"].ToString() : null;
                        model.OrderInt = reader["OrderInt"] != DBNull.Value ? Convert.ToInt32(reader["OrderInt"]) : 0;
                        catalogList.Add(model);
                    }
                    return catalogList;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        public static bool Add(RssCatalogMoudel catalo)
        {
            Dictionary<string, SQLiteParameter[]> dic = new Dictionary<string, SQLiteParameter[]>();
            SQLiteParameter[] parameter = null;

            parameter = new SQLiteParameter[] {new SQLiteParameter("@CatalogName",catalo.CatalogName),
                new SQLiteParameter("@ParentID",catalo.ParentID),
            new SQLiteParameter("@OrderInt",catalo.OrderInt),
            };
            dic.Add("INSERT INTO [UserRssCatalog] (CatalogName,ParentID,OrderInt) VALUES (@CatalogName,@ParentID,@OrderInt)", parameter);

            // A result of 0 or less from ExecuteSqlTran is reported as false.
            int result = SQLiteHelper.ExecuteSqlTran(dic);
            if (result <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 修改分类
        /// </summary>
        /// <returns></returns>
        public static bool Edit(RssCatalogMoudel catalo)
        {
            Dictionary<string, SQLiteParameter[]> dic = new Dictionary<string, SQLiteParameter[]>();

            // All three editable columns are overwritten, so a caller must pass the current values
            // of any fields it does not mean to change. The row is chosen by ID.
            string sql = "UPDATE [UserRssCatalog] SET CatalogName=@CatalogName,ParentID=@ParentID,OrderInt=@OrderInt WHERE ID=@ID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] {new SQLiteParameter("@CatalogName",catalo.CatalogName),
                new SQLiteParameter("@ParentID",catalo.ParentID),
            new SQLiteParameter("@OrderInt",catalo.OrderInt),
            new SQLiteParameter("@ID",catalo.ID),
            };
            dic.Add(sql, parameter);

            int result = SQLiteHelper.ExecuteSqlTran(dic);
            if (result <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 删除 多删
        /// </summary>
        /// <param name="IDList">要删除的ID</param>
        /// <returns></returns>
        public static bool Delete(IList<int> IDList)
        {
            StringBuilder listStr = new StringBuilder();
            string sql = "DELETE FROM [UserRssCatalog] WHERE ID IN ({0})";
            foreach (int id in IDList)
            {
                // Joins the IDs with commas and drops the trailing one below, so 2 and 7 become IN
                // (2,7). An empty list returns false without running SQL.
                listStr.Append(id.ToString() + ",");
            }
            if (listStr == null || listStr.Length == 0)
            {
                return false;
            }
            listStr.Remove(listStr.Length - 1, 1);
            // The return value of ExecuteSql is ignored, so true does not show how many catalogs
            // were removed.
            SQLiteHelper.ExecuteSql(string.Format(sql, listStr.ToString()));
            return true;
        }

        /// <summary>
        /// 删除 单删
        /// </summary>
        /// <param name="id">要删除的ID</param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            string sql = "DELETE FROM [UserRssCatalog] WHERE ID=@ID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@ID",id),
            };
            SQLiteHelper.ExecuteSql(sql, parameter);
            // True is returned even when no row had this ID.
            return true;
        }
        #endregion
    }
}
