/*
 * Keeps a sliding window of non-negative values for a bar display, holding only as many points as
 * fit across Width. Each value is wrapped in a ValueItem that subscribes to its owner's
 * PropertyChanged, so a change of BadPointValue refreshes every point's IsBadValue. Points that
 * leave the window or are cleared are unsubscribed. Direction decides at which end new points
 * enter, and changing it reverses the stored order so the newest point sits at the end where
 * points now enter. Average and maximum are computed over the points currently kept.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using ZenveMex.UserControls;
using ZenveMex.Common;

namespace ZenveMex.ViewModels
{
    public class NetworkTrafficStatisticViewModel : BaseViewModel
    {
        #region ValueItem class

        /// <summary>
        /// One display point: a value plus its owner, so IsBadValue can compare the value against
        /// the owner's current threshold.
        /// </summary>
        internal class ValueItem : BaseViewModel
        {
            public NetworkTrafficStatisticViewModel Owner { get; set; }

            public double Value { get; set; }

            /// <summary>
            /// True when Value is at or below Owner.BadPointValue, so a value equal to the
            /// threshold counts as bad. Owner must be set before this is read.
            /// </summary>
            public bool IsBadValue
            {
                get
                {
                    return Value <= Owner.BadPointValue;
                }
            }

            /// <summary>
            /// Subscribe and UnSubscribe must be paired. While an item is subscribed, the owner's
            /// event holds a reference to it, which is why AddPoint and ClearPoints unsubscribe
            /// every point they drop.
            /// </summary>
            public void Subscribe()
            {
                if(Owner != null)
                    Owner.PropertyChanged += Owner_PropertyChanged;
            }
            public void UnSubscribe()
            {
                if (Owner != null)
                    Owner.PropertyChanged -= Owner_PropertyChanged;
            }

            /// <summary>
            /// Turns a change of the owner's threshold into a change notification for IsBadValue,
            /// so bound views re-evaluate each point.
            /// </summary>
            void Owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName.Equals("BadPointValue"))
                    OnPropertyChanged("IsBadValue");
            }
        }

        #endregion

        private double _badPointValue;
        /// <summary>
        /// Определяет значение, ниже которого точки считаются плохими
        /// </summary>
        public double BadPointValue
        {
            get
            {
                return _badPointValue;
            }
            set
            {
                // Equal values are ignored, so points are only told to refresh when the threshold
                // actually moves.
                if (_badPointValue != value)
                {
                    _badPointValue = value;
                    OnPropertyChanged("BadPointValue");
                }
            }
        }

        private readonly ObservableCollection<Object> _points = new ObservableCollection<object>();

        public ObservableCollection<Object> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// Negative values are rejected. New points enter at the front for RightToLeft and at the
        /// back otherwise. Once the count exceeds VisiblePointsCount, the point at the opposite end
        /// is dropped, and only one point is dropped per call.
        /// </summary>
        public void AddPoint(double value)
        {
            if (value < 0)
                throw new ArgumentException("'value' must be greater than or equal to zero", "value");

            var sp = new ValueItem { Owner = this, Value = value };
            sp.Subscribe();

            if (Direction == LoadingControlDirection.RightToLeft)
            {
                Points.Insert(0, sp);
                // With Width 0 the limit is 0, so with an empty list the point just inserted is
                // removed again at once.
                if (Points.Count > VisiblePointsCount)
                {
                    ((ValueItem)Points[Points.Count - 1]).UnSubscribe();
                    Points.RemoveAt(Points.Count - 1);
                }
            }
            else
            {

                Points.Add(sp);
                if (Points.Count > VisiblePointsCount)
                {
                    ((ValueItem)Points[0]).UnSubscribe();
                    Points.RemoveAt(0);
                }
            }
        }

        public void ClearPoints()
        {
            // The cast to ValueItem requires Points to hold only items added through AddPoint.
            foreach (ValueItem item in Points)
                item.UnSubscribe();
            Points.Clear();
        }
        /// <summary>
        /// Возвращает среднюю точку, 0 - если точек нет.
        /// </summary>
        /// <returns></returns>
        public double GetAveragePoint()
        {
            // The guard matters because Enumerable.Average and Max throw on an empty sequence.
            if (Points.Count <= 0)
                return 0;
            return Points.Average(num => ((ValueItem)num).Value);
        }
        /// <summary>
        /// Возвращает максимальную точку, 0 - если точек нет
        /// </summary>
        /// <returns></returns>
        public double GetMaxPoint()
        {
            if (Points.Count <= 0)
                return 0;
            return Points.Max(num => ((ValueItem)num).Value);
        }

        /// <summary>
        /// Number of points that fit into Width, counting a partly visible last point. Width 40
        /// with PointWidth 3 and BetweenPointsWidth 1 gives 40/4 = 10, and 10.9999 truncates to 10.
        /// Width 41 gives 10.25 + 0.9999 = 11.2499, which truncates to 11.
        /// </summary>
        private int VisiblePointsCount
        {
            get
            {
                var pointFullWidth = PointWidth + BetweenPointsWidth;
                return (int)((Width / pointFullWidth) + 0.9999);
            }
        }

        private int _pointWidth = 3;

        ///<summary>
        ///Gets or sets the point rectangle width.
        ///</summary>
        [Description("Gets or sets the point rectangle width.")]
        public int PointWidth
        {
            get { return _pointWidth; }
            set
            {
                if (value < 0)
                    throw new ArgumentException(@"Value of property 'PointWidth' must be greater than or equal to zero");
                if (_pointWidth != value)
                {
                    _pointWidth = value;
                    OnPropertyChanged("PointWidth");
                }
            }
        }

        private int _betweenPointsWidth = 1;

        ///<summary>
        ///Gets or sets the distance in pixels between two points rectangles.
        ///</summary>
        [Description("Gets or sets the distance in pixels between two points rectangles.")]
        public int BetweenPointsWidth
        {
            get { return _betweenPointsWidth; }
            set
            {
                if (value < 0)
                    throw new ArgumentException(@"Value of property 'BetweenPointsWidth' must be greater than or equal to zero");
                if (_betweenPointsWidth != value)
                {
                    _betweenPointsWidth = value;
                }
            }
        }

        private LoadingControlDirection _direction = LoadingControlDirection.RightToLeft;

        public LoadingControlDirection Direction
        {
            get { return _direction; }
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    _direction = value;

                    // ToList copies the reversed order before Clear empties the collection;
                    // without it the reversal would read an already empty list. After reversing,
                    // the newest point sits at the end where AddPoint now inserts.
                    var points = Points.Reverse().ToList();

                    Points.Clear();
                    points.ForEach(item => Points.Add(item));
                    OnPropertyChanged("Direction");
                }
            }
        }

        private double _width = default(double);
        /// <summary>
        /// Gets or sets width
        /// </summary>
        public double Width
        {
            get { return _width; }
            // Width, Height, Visibility and Text raise PropertyChanged on every set, even when the
            // value is unchanged.
            set
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        private double _height = default(double);
        /// <summary>
        /// Gets or sets height
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnPropertyChanged("Height");
            }
        }

        private System.Windows.Visibility _visibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Gets or sets visibility
        /// </summary>
        public System.Windows.Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        private string _text;

        /// <summary>
        /// Throughout put text in bits per second
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }


    }
}
