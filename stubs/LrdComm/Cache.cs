// A replacement, written for this program, for Cache of its author's helper library LrdComm.
using System.Collections.Concurrent;

namespace LrdComm.Helper
{
    /// <summary>
    /// 进程内缓存 所有窗体共用
    /// </summary>
    public class Cache
    {
        private static readonly ConcurrentDictionary<string, object> _Items = new ConcurrentDictionary<string, object>();

        public static void SetCache(string key, object value)
        {
            _Items[key] = value;
        }

        /// <summary>
        /// 获取缓存 不存在返回null
        /// </summary>
        public static object GetCache(string key)
        {
            object value;
            return _Items.TryGetValue(key, out value) ? value : null;
        }

        public static void RemoveOneCache(string key)
        {
            object value;
            _Items.TryRemove(key, out value);
        }
    }
}
