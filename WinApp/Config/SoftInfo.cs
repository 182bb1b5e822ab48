using System;

namespace WinApp.Config
{
    /// <summary>
    /// These are constant application facts: the name, the version and the output file name.
    /// </summary>
    public class SoftInfo
    {
        /// <summary>
        /// 软件名称
        /// </summary>
        public const string SoftName = "RSS阅读器";
        /// <summary>
        /// 版本
        /// </summary>
        public const string Versions = "0.12";
        /// <summary>
        /// 创建日期
        /// </summary>
        public static readonly DateTime CreateDate = Convert.ToDateTime("2013-01-20");
        /// <summary>
        /// 联系邮箱
        /// </summary>
        public const string QQEmail = "contact@rssreader.example";
        /// <summary>
        /// 输出的RSS文件名
        /// </summary>
        public const string RssOutputName = "rss.txt";

    }
}
