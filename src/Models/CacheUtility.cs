/*
 * Thin static wrappers over the process-wide HttpRuntime.Cache that store a value, with or without
 * a dependency, and read it back by key.
 */
using System.Web;
using System.Web.Caching;

namespace RouteFilter.Models
{
    public class CacheUtility
    {
        //插入缓存
        public static void SetCache(string key, object value)
        {
            HttpRuntime.Cache.Insert(key, value);
        }

        //插入依赖缓存
        public static void SetCache(string key, object value, CacheDependency dependency)
        {
            // When the dependency reports a change, such as an edit to a watched file, the cache
            // evicts the entry.
            HttpRuntime.Cache.Insert(key, value, dependency);
        }

        //根据key取出缓存
        public static object RetrieveCacheValueByKey(string key)
        {
            // Returns null when the key was never set or the entry has been evicted.
            return HttpRuntime.Cache[key];
        }
    }
}
