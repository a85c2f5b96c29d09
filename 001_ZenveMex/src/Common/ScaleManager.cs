using System;

namespace ZenveMex.Common
{
    class ScaleManager
    {
        /// <summary>
        /// Ширина часового интервала масштаба, с.е.
        /// </summary>
        public const double IntervalWidth = 360;
        
        /// <summary>
        /// Возвращает массив допустимых значений масштаба
        /// </summary>
        public static int[] Scales = new int[] {5, 15, 30, 60, 120};
        
        /// <summary>
        /// Перевод временного интервала в координату
        /// </summary>
        public static double TimeSpanToDX(TimeSpan ts, int scale)
        {
            // Scale is minutes per 360-unit interval: scale 30 gives 12 units per minute, so 90
            // minutes is 1080. Scale 0 yields 0, not an error.
            double ih = (scale == 0) ? 0 : IntervalWidth / scale;
            return ts.TotalMinutes * ih;
        }

        public static TimeSpan DXToTimeSpan(double dx, int scale)
        {
            // The inverse of TimeSpanToDX: with scale 30, 1080 units is 90 minutes.
            if (scale == 0) 
                throw new ArgumentOutOfRangeException("scale");            
            double ih = IntervalWidth / scale;
            return TimeSpan.FromMinutes(dx / ih);
        }
    }
}
