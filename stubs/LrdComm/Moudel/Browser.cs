// A replacement, written for this program, for Moudel.Browser of its author's helper library LrdComm.
namespace LrdComm.Helper.Moudel
{
    /// <summary>
    /// 已安装的浏览器
    /// </summary>
    public class Browser
    {
        public string BrowserName { get; set; }
        public string BrowserPath { get; set; }
        public bool IsDefault { get; set; }
    }
}
