using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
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
