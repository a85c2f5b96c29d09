using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// The side a panel slides in from.
    /// </summary>
    public enum ContentAnimationMode
    {
        Left,
        Right
    }

    /// <summary>
    /// A content control whose new content slides in from the side AnimationMode names.
    /// </summary>
    public class AnimatedContentControl : ContentControl
    {
        public static readonly TimeSpan ContentChangeAnimationDuration = TimeSpan.FromMilliseconds(300);

        public ContentAnimationMode AnimationMode { get; set; }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent == null)
                return;

            var shift = new TranslateTransform();
            RenderTransform = shift;
            double from = AnimationMode == ContentAnimationMode.Left ? -ActualWidth : ActualWidth;
            shift.BeginAnimation(TranslateTransform.XProperty,
                new DoubleAnimation(from, 0, new Duration(ContentChangeAnimationDuration)));
        }
    }
}
