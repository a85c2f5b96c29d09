/*
 * An observable list of doubles whose Reset clears it, then adds each given value in order.
 */
using System.Collections.ObjectModel;

namespace ZenveMex
{
    public class GraphCollection : ObservableCollection<double>
    {
        public void Reset(double[] values)
        {
            Clear();
            foreach (double val in values)
            {
                Add(val);
            }
        }
    }
}
