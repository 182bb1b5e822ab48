// A replacement, written for this program, for FileIO of its author's helper library LrdComm.
using System;
using System.IO;

namespace LrdComm.Helper
{
    public class FileIO
    {
        /// <summary>
        /// 写入文件（覆盖） 成功返回true，IO出错返回false
        /// </summary>
        public static bool Write(string folder, string fileName, string[] contents)
        {
            try
            {
                File.WriteAllLines(Path.Combine(folder, fileName), contents);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
