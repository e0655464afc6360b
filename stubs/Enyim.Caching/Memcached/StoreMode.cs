// Stand-in for Enyim.Caching.Memcached.StoreMode (outside library, not served): which memcached
// storage command a Store call sends.
namespace Enyim.Caching.Memcached
{
    public enum StoreMode
    {
        /// <summary>"add": stores only when the key is not there yet.</summary>
        Add = 1,
        /// <summary>"replace": stores only when the key is there already.</summary>
        Replace,
        /// <summary>"set": always stores.</summary>
        Set
    }
}
