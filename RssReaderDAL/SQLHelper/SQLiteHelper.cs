/*
 * Opens a SQLite connection per call to a database file in the application's base directory, and
 * builds the schema from a SQL script beside it the first time the file is missing. Each public
 * method gets its connection from OpenConnection and its command from CreateCommand and disposes
 * both before returning. ExecuteReader is the exception: it hands the connection to the returned
 * reader, so the caller must dispose the reader to close the connection. ExecuteSqlTran runs a
 * batch of statements in one transaction on one connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace RssReaderDAL.SQLHelper
{
    /// <summary>
    /// SQLite数据库操作 数据库文件在程序目录下，不存在时按RssReader.sql创建
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// Resolved once per process from the base directory rather than the working directory, so
        /// the same file is used however the program is started.
        /// </summary>
        private static readonly string _DbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RssReader.db");

        /// <summary>
        /// 打开连接 数据库不存在则先建表
        /// </summary>
        private static SQLiteConnection OpenConnection()
        {
            // Existence is checked before Open because opening creates the file when it is
            // missing, after which this test would always find it.
            bool isNew = !File.Exists(_DbPath);
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + _DbPath);
            conn.Open();
            if (isNew)
            {
                // The script must sit in the base directory; its whole text runs as one command,
                // and System.Data.SQLite executes it statement by statement.
                using (SQLiteCommand cmd = new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RssReader.sql")), conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            return conn;
        }

        private static SQLiteCommand CreateCommand(string sql, SQLiteParameter[] parameters, SQLiteConnection conn)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            // Null means a plain statement; every parameter-less overload passes null here.
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }

        /// <summary>
        /// 执行查询 释放Reader时关闭连接
        /// </summary>
        public static SQLiteDataReader ExecuteReader(string sql)
        {
            return ExecuteReader(sql, null);
        }

        /// <summary>
        /// 执行带参数的查询 释放Reader时关闭连接
        /// </summary>
        public static SQLiteDataReader ExecuteReader(string sql, SQLiteParameter[] parameters)
        {
            SQLiteConnection conn = OpenConnection();
            try
            {
                // CloseConnection ties the connection to the reader, so disposing the reader
                // closes the connection.
                return CreateCommand(sql, parameters, conn).ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // When the command throws, no reader exists to close the connection, so it is
                // closed here before rethrowing.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行SQL 返回影响的行数
        /// </summary>
        public static int ExecuteSql(string sql)
        {
            return ExecuteSql(sql, null);
        }

        /// <summary>
        /// 执行带参数的SQL 返回影响的行数
        /// </summary>
        public static int ExecuteSql(string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = OpenConnection())
            using (SQLiteCommand cmd = CreateCommand(sql, parameters, conn))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中执行多条SQL（键为SQL，值为参数） 返回影响的总行数，出错则回滚并返回0
        /// </summary>
        public static int ExecuteSqlTran(Dictionary<string, SQLiteParameter[]> sqlList)
        {
            // The connection and transaction are shared by every statement in the batch and are
            // disposed on return.
            using (SQLiteConnection conn = OpenConnection())
            using (SQLiteTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    int count = 0;
                    // The keys are SQL texts, so the same statement text can appear only once per
                    // batch.
                    foreach (KeyValuePair<string, SQLiteParameter[]> item in sqlList)
                    {
                        using (SQLiteCommand cmd = CreateCommand(item.Key, item.Value, conn))
                        {
                            cmd.Transaction = tran;
                            // Example: two updates touching 3 and 2 rows return 5.
                            count += cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    return count;
                }
                catch
                {
                    // Every exception is swallowed here, so a result of 0 can mean either a
                    // rolled-back batch or a batch that touched no rows.
                    tran.Rollback();
                    return 0;
                }
            }
        }

        /// <summary>
        /// 执行查询 返回第一行第一列的整数值
        /// </summary>
        public static int GetScalar(string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = OpenConnection())
            using (SQLiteCommand cmd = CreateCommand(sql, parameters, conn))
            {
                // Convert.ToInt32 turns a null result (no rows) into 0 and narrows SQLite's 64-bit
                // integers, so a COUNT of 5 returns 5.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }
    }
}
