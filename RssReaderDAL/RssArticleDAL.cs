/*
 * Reads and writes rows of the UserRssArticle table through the static SQLiteHelper and maps each
 * row to an RssArticleModel. Reads go through a data reader, and NULL columns become 0, null or
 * DateTime.MinValue. Inserts are queued in a dictionary that maps each statement to its
 * parameters, and the dictionary is handed to ExecuteSqlTran as one batch. Deletes pick rows by
 * their RssID, not by article ID. The class keeps no state, so its methods can be called in any
 * order.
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
    public class RssArticleDAL
    {
        /// <summary>
        /// 得到所有的Rss文章列表
        /// </summary>
        /// <returns></returns>
        public static IList<RssArticleModel> Get()
        {
            IList<RssArticleModel> list = new List<RssArticleModel>();
            string sql = string.Format("SELECT * FROM [UserRssArticle]");

            try
            {
                // The using block disposes the reader when the loop ends or when a read throws.
                // The list is returned only after every row has been read.
                using (SQLiteDataReader reader = SQLiteHelper.ExecuteReader(sql))
                {
                    while (reader.Read())
                    {
                        RssArticleModel model = new RssArticleModel();
                        // Each column is checked against DBNull before it is converted. A NULL ID
                        // or RssID becomes 0, NULL text becomes null, and a NULL time becomes
                        // DateTime.MinValue. A non-NULL value that cannot be converted throws and
                        // lands in the catch.
                        model.ID = reader["ID"] != DBNull.Value ? Convert.ToInt32(reader["ID"]) : 0;
                        model.ArticleUrl = reader["ArticleUrl"] != DBNull.Value ? reader["ArticleUrl"].ToString() : null;
                        model.ArticleTitle = reader["ArticleTitle"] != DBNull.Value ? reader["ArticleTitle"].ToString() : null;
                        model.RssID = reader["RssID"] != DBNull.Value ? Convert.ToInt32(reader["RssID"]) : 0;
                        model.CreateTime = reader["CreateTime"] != DBNull.Value ? Convert.ToDateTime(reader["CreateTime"]) : DateTime.MinValue;
                        model.ArticleCreateTime = reader["ArticleCreateTime"] != DBNull.Value ? Convert.ToDateTime(reader["ArticleCreateTime"]) : DateTime.MinValue;
                        list.Add(model);
                    }
                    return list;
                }
            }
            catch (Exception)
            {
                // Any failure, from running the query to converting a column, returns null instead
                // of a list. A caller must therefore tell null (failure) apart from an empty list
                // (no rows).
                return null;
            }
        }

        /// <summary>
        /// 得到Rss文章列表根据RssID
        /// </summary>
        /// <returns></returns>
        public static IList<RssArticleModel> Get(int rssID)
        {
            IList<RssArticleModel> list = new List<RssArticleModel>();
            // The RssID value is bound as a parameter rather than formatted into the SQL text.
            string sql = string.Format("SELECT * FROM [UserRssArticle] WHERE RssID=@RssID");

            try
            {
                SQLiteParameter[] parameter = null;
                parameter = new SQLiteParameter[] { new SQLiteParameter("@RssID", rssID) };

                using (SQLiteDataReader reader = SQLiteHelper.ExecuteReader(sql, parameter))
                {
                    while (reader.Read())
                    {
                        RssArticleModel model = new RssArticleModel();
                        model.ID = reader["ID"] != DBNull.Value ? Convert.ToInt32(reader["ID"]) : 0;
                        model.ArticleUrl = reader["ArticleUrl"] != DBNull.Value ? reader["ArticleUrl"].ToString() : null;
                        model.ArticleTitle = reader["ArticleTitle"] != DBNull.Value ? reader["ArticleTitle"].ToString() : null;
                        // RssID comes from the argument instead of the column. The WHERE clause
                        // makes the two equal for every returned row.
                        model.RssID = rssID;
                        model.CreateTime = reader["CreateTime"] != DBNull.Value ? Convert.ToDateTime(reader["CreateTime"]) : DateTime.MinValue;
                        model.ArticleCreateTime = reader["ArticleCreateTime"] != DBNull.Value ? Convert.ToDateTime(reader["ArticleCreateTime"]) : DateTime.MinValue;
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
        /// 添加Rss文章
        /// </summary>
        /// <returns></returns>
        public static bool Add(RssArticleModel rss)
        {
            Dictionary<string, SQLiteParameter[]> dic = new Dictionary<string, SQLiteParameter[]>();
            SQLiteParameter[] parameter = null;

            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@ArticleUrl",rss.ArticleUrl),
            new SQLiteParameter("@ArticleTitle",rss.ArticleTitle),
            new SQLiteParameter("@RssID",rss.RssID),
            new SQLiteParameter("@CreateTime",rss.CreateTime),
            new SQLiteParameter("@ArticleCreateTime",rss.ArticleCreateTime),
            };

            dic.Add("INSERT INTO [UserRssArticle] (ArticleUrl,ArticleTitle,RssID,CreateTime,ArticleCreateTime) VALUES (@ArticleUrl,@ArticleTitle,@RssID,@CreateTime,@ArticleCreateTime)", parameter);

            // A single INSERT is still sent as a one-entry dictionary, so it runs through the same
            // ExecuteSqlTran path as the batch overload. A returned value of 0 or less is reported
            // as false.
            int result = SQLiteHelper.ExecuteSqlTran(dic);
            if (result <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 添加Rss文章
        /// </summary>
        /// <returns></returns>
        public static bool Add(IList<RssArticleModel> list)
        {
            Dictionary<string, SQLiteParameter[]> dic = new Dictionary<string, SQLiteParameter[]>();
            SQLiteParameter[] parameter = null;
            int i = 0;
            // Every article uses the same statement text, but dictionary keys must be unique.
            string sql = "INSERT INTO [UserRssArticle] (ArticleUrl,ArticleTitle,RssID,CreateTime,ArticleCreateTime) VALUES (@ArticleUrl,@ArticleTitle,@RssID,@CreateTime,@ArticleCreateTime)";
            foreach (RssArticleModel model in list)
            {
                i++;
                parameter = new SQLiteParameter[] {
                        new SQLiteParameter("@ArticleUrl",model.ArticleUrl),
                        new SQLiteParameter("@ArticleTitle",model.ArticleTitle),
                        new SQLiteParameter("@RssID",model.RssID),
                        new SQLiteParameter("@CreateTime",model.CreateTime),
                        new SQLiteParameter("@ArticleCreateTime",model.ArticleCreateTime),
                        };
                // Appending '--' and a counter makes each key distinct without changing the SQL,
                // because '--' starts an SQL line comment. For three articles the keys end in --1,
                // --2 and --3. Adding the same text twice without the suffix would throw
                // ArgumentException.
                dic.Add(sql + "--" + i.ToString(), parameter);
            }
            int result = SQLiteHelper.ExecuteSqlTran(dic);
            if (result <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 删除Rss文章 多删
        /// </summary>
        /// <param name="RssIDList">Rss ID</param>
        /// <returns>是否删除成功</returns>
        public static bool Delete(IList<int> RssIDList)
        {
            StringBuilder listStr = new StringBuilder();
            string sql = "DELETE FROM [UserRssArticle] WHERE RssID IN ({0})";
            foreach (int id in RssIDList)
            {
                // Builds a comma list of the IDs. For 4, 9 and 12 this gives '4,9,12,', and the
                // trailing comma is removed below to produce IN (4,9,12). The values are ints, so
                // the text holds only digits, minus signs and commas.
                listStr.Append(id.ToString() + ",");
            }
            // An empty list returns false before any SQL runs, which also avoids the invalid
            // clause IN ().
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
        /// 删除Rss文章
        /// </summary>
        /// <param name="id">Rss ID</param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            string sql = "DELETE FROM [UserRssArticle] WHERE RssID=@RssID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@RssID",id),
            };
            SQLiteHelper.ExecuteSql(sql, parameter);
            // True is returned whatever ExecuteSql reports, even when no article had this RssID.
            return true;
        }

        /// <summary>
        /// 删除Rss文章
        /// </summary>
        /// <param name="id">Rss ID</param>
        /// <param name="deleteCount"></param>
        /// <returns></returns>
        public static bool Delete(int id, out int deleteCount)
        {
            deleteCount = 0;
            string sql = "DELETE FROM [UserRssArticle] WHERE RssID=@RssID";
            SQLiteParameter[] parameter = null;
            parameter = new SQLiteParameter[] {
            new SQLiteParameter("@RssID",id),
            };
            // deleteCount receives the value ExecuteSql returns. It is set to 0 first so the out
            // parameter is assigned before the call.
            deleteCount = SQLiteHelper.ExecuteSql(sql, parameter);
            return true;
        }

    }
}
