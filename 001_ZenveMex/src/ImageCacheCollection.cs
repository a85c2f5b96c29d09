/*
 * A lock-guarded, size-bounded map from keys to image sources that evicts the oldest inserted key
 * first, with a list kept alongside the dictionary to record insertion order.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ProgDvbNet;
using ProgDvbNet.Actions;
using ProgDvbCommon;
using ZenveMex.UserControls;
using static ProgDvbNet.COSDManager;


namespace ZenveMex
{
    class ImageCacheCollection<T>
    {	
        int maxCount;
        Dictionary<T, ImageSource> cache;
        List<T> counter;

        object sync = new object();

        public ImageCacheCollection(int maxCount)
        {
            this.maxCount = maxCount;

            cache = new Dictionary<T, ImageSource>(maxCount);
            counter = new List<T>(maxCount);
        }

        public void Add(T item, ImageSource source)
        {
            lock (sync)
            {
                // An existing key is ignored, so its image is not replaced and its place in the
                // eviction order does not move.
                if (!cache.ContainsKey(item))
                {
                        // Eviction starts only once the list already exceeds maxCount, so with
                        // maxCount 3 the fifth new key removes the first and the cache then holds
                        // four entries.
                        if (counter.Count > maxCount)
                        {
                            var removeItem = counter[0];

                            counter.RemoveAt(0);
                            cache.Remove(removeItem);
                        }

                        counter.Add(item);
                        cache.Add(item, source);
                }
            }
        }

        /// <summary>
        /// Returns null rather than throwing for a key that was never added or has been evicted.
        /// </summary>
        public ImageSource this[T item] { get { lock (sync) { return (cache.ContainsKey(item)) ? cache[item] : null; } } }
    }
}
