/*
 * Steps forward and back through a fixed array, stopping at either end instead of wrapping.
 */
using System.Linq;

namespace ZenveMex.Common.Collections
{
    public class LimitedCollection<T>
    {
        private T[] items;
        private int count;
        private int current;

        public LimitedCollection(T[] items)
        {
            this.items = items;
            count = items.Count();
        }

        public T Next()
        {
            // Starting at index 0, the first Next returns the second item; at the end it keeps
            // returning the last item.
            if (current < count - 1)
                current++;

            return items[current];
        }

        public T Previous()
        {
            if (current > 0)
                current--;

            return items[current];
        }
    }
}
