/*
 * Pairs a display name with an EPeriod value, both set once in the constructor.
 */
using Win.Scheduler;

namespace ZenveMex
{
    public class Period
    {
        public Period(string name, EPeriod value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public EPeriod Value { get; private set; }
    }
}
