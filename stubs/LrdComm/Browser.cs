// A replacement, written for this program, for Browser of its author's helper library LrdComm.
using System;
using System.Collections.Generic;
using System.IO;

namespace LrdComm.Helper
{
    public class Browser
    {
        /// <summary>
        /// 已知的浏览器命令
        /// </summary>
        private static readonly string[] _KnownCommands = { "firefox", "chromium", "google-chrome", "microsoft-edge", "opera", "x-www-browser" };

        /// <summary>
        /// 获取已安装的浏览器（在PATH中查找） 环境变量BROWSER指定的为默认浏览器
        /// </summary>
        public IList<Moudel.Browser> GetBrowserPath()
        {
            IList<Moudel.Browser> list = new List<Moudel.Browser>();
            string defaultName = Path.GetFileName(Environment.GetEnvironmentVariable("BROWSER") ?? "");
            string[] folders = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator);
            foreach (string command in _KnownCommands)
            {
                foreach (string folder in folders)
                {
                    string path = Path.Combine(folder, command);
                    if (folder.Length > 0 && File.Exists(path))
                    {
                        list.Add(new Moudel.Browser { BrowserName = command, BrowserPath = path, IsDefault = command == defaultName });
                        break;
                    }
                }
            }
            return list;
        }
    }
}
