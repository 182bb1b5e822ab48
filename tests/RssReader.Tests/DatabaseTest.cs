using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RssReader.Tests
{
    /// <summary>
    /// Every test starts on a new, empty database file beside the test assembly.
    /// </summary>
    public abstract class DatabaseTest
    {
        protected DatabaseTest()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RssReader.db"));
            // The first feed of every test has ID 1, and the reader caches its articles for the process.
            LrdComm.Helper.Cache.RemoveOneCache("rss1");
        }
    }
}
