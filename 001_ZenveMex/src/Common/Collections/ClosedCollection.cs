/*
 * Hands out the items of a fixed array in a loop, going back to the first item after the last.
 */
using System.Linq;

namespace ZenveMex.Common.Collections
{
    public class ClosedCollection<T>
    {
        private T[] items;
        private int count;
        private int current;

        public ClosedCollection(T[] items)
        {
            this.items = items;
            count = items.Count();
        }

        public T Next()
        {
            // Three items give indexes 0, 1, 2, 0, 1 and so on.
            if (current == count)
                current = 0;

            return items[current++];
        }
    }
}
