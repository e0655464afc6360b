using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Net.Sockets;
using System.Threading;
using SolteVex.Site.Cache;
using SolteVex.Site.Cache.Base;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// Starts Debian's memcached on 127.0.0.1:11211 for the cache tests when none listens there,
    /// and stops it after.
    /// </summary>
    public class MemcachedServer : IDisposable
    {
        private readonly Process process;

        public MemcachedServer()
        {
            if (Listening())
            {
                return;
            }
            process = Process.Start(new ProcessStartInfo("memcached", "-l 127.0.0.1 -p 11211 -U 0 -u nobody") { UseShellExecute = false });
            for (int i = 0; i < 50 && !Listening(); i++)
            {
                Thread.Sleep(100);
            }
        }

        private static bool Listening()
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect("127.0.0.1", 11211);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }

    /// <summary>
    /// The site's data cache providers of Cache/Base: the process cache and memcached.
    /// </summary>
    public class CacheTests : IClassFixture<MemcachedServer>
    {
        [Fact]
        public void MemcachedKeepsWhatIsSetUntilRemovedOrCleared()
        {
            SolteVex.Site.Cache.Base.Cache cache = new CacheMemcached();
            string key = "SiteTests." + Guid.NewGuid().ToString("N");

            cache.Set(key, "颜色", 60);
            Assert.Equal("颜色", cache.Get<string>(key));

            cache.Remove(key);
            Assert.Null(cache.Get<string>(key));

            cache.Set(key, 42);
            Assert.Equal(42, cache.Get<int>(key));
            // Clear moves every provider of the process to new keys, so old entries are no longer seen.
            Assert.True(cache.Clear());
            Assert.Equal(0, cache.Get<int>(key));
        }

        /// <summary>
        /// Stores a value through CacheData with the site's web.config setting DataCacheProvider
        /// at the given value, with the provider chosen afresh (it is chosen once per process).
        /// </summary>
        private static string SetThroughCacheData(string provider)
        {
            // The site reads BaseDirectory + "web.config", so the folder needs its closing separator.
            string webConfig = Path.Combine(SolteVex.Tests.MessageClient.AppFolder.Prepare(), "web.config");
            string saved = File.Exists(webConfig) ? File.ReadAllText(webConfig) : null;
            FieldInfo chosen = typeof(CacheData).GetField("_DataCacheProvider", BindingFlags.NonPublic | BindingFlags.Static);
            string key = "SiteTests." + Guid.NewGuid().ToString("N");
            try
            {
                File.WriteAllText(webConfig, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"DataProvider\" value=\"sqlite\" />"
                    + "<add key=\"ConnectionString\" value=\"SiteTests.db\" /><add key=\"DataCacheProvider\" value=\"" + provider + "\" /></appSettings></configuration>");
                chosen.SetValue(null, null);
                CacheData.Set(key, "颜色", 60);
                Assert.Equal("颜色", CacheData.Get<string>(key));
            }
            finally
            {
                chosen.SetValue(null, null);
                if (saved == null) File.Delete(webConfig); else File.WriteAllText(webConfig, saved);
            }
            return key;
        }

        [Fact]
        public void TheSiteSettingSwitchesTheDataCacheBetweenMemcachedAndTheProcessCache()
        {
            string key = SetThroughCacheData("Memcached");
            Assert.Equal("颜色", new CacheMemcached().Get<string>(key));
            Assert.Null(new CacheHttpRuntime().Get<string>(key));

            // "donet" and an unknown value both keep the data in the process cache.
            foreach (string provider in new[] { "donet", "none" })
            {
                key = SetThroughCacheData(provider);
                Assert.Equal("颜色", new CacheHttpRuntime().Get<string>(key));
                Assert.Null(new CacheMemcached().Get<string>(key));
            }
        }

        [Fact]
        public void TheProcessCacheIgnoresNullsAndDropsRemovedKeys()
        {
            SolteVex.Site.Cache.Base.Cache cache = new CacheHttpRuntime();
            string key = "SiteTests." + Guid.NewGuid().ToString("N");

            cache.Set(key, null);
            Assert.Null(cache.Get<string>(key));

            cache.Set(key, "尺码", 60);
            Assert.Equal("尺码", cache.Get<string>(key));
            cache.Remove(key);
            Assert.Null(cache.Get<string>(key));
        }
    }
}
