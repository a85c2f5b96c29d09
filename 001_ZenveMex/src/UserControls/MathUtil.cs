using System;
using System.Windows.Controls;
using System.Windows;

namespace ZenveMex.UserControls
{
    public static class MathUtil
    {
        /// <summary>
        /// The number is clamped to [minValue, maxVal] first. Incrementing is capped at maxVal and
        /// decrementing is floored at minValue. For example, with min 5, "5" decremented
        /// gives 5.
        /// </summary>
        public static int IncrementDecrementNumber(string num, int minValue, int maxVal, bool increment)
        {
            int retval = ValidateNumber(num, minValue, maxVal);
            if (increment)
                retval = Math.Min(retval + 1, maxVal);
            else
                retval = Math.Max(retval - 1, minValue);
			return retval;
        }

        public static int ValidateNumber(string newNum, int minValue, int maxValue) {
            int Num;
            // Text that does not parse gives 0 even when 0 lies outside [minValue, maxValue]. Only
            // parsed values are clamped.
            if (Int32.TryParse(newNum, out Num) == false) 
                return 0;
            return ValidateNumber(Num,minValue,maxValue);
        }

        public static int ValidateNumber(int newNum, int minValue, int maxValue) {
            // The max is applied before the min, so if minValue > maxValue the result is always
            // maxValue.
            newNum=Math.Max(newNum,minValue);
            newNum = Math.Min(newNum, maxValue);
            return newNum;
        }
    }

}
