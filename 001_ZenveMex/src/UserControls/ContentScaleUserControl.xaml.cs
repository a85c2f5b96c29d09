/*
 * Hosts arbitrary content and scales it uniformly by the Scale property, either at once or through
 * a storyboard. Setting Scale runs ScalePropertyChanged, which passes the new value to
 * OnScaleChanged. That method reads the application-wide animation option to choose between
 * writing the ScaleTransform directly and retargeting the scaleSB storyboard. Both paths need the
 * XAML to supply a scaleSB resource and an internalContent element whose render transform is a
 * TransformGroup with a ScaleTransform as its first child.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ProgDvbNet;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// Interaction logic for ContentScaleUserControl.xaml
    /// </summary>
    public partial class ContentScaleUserControl : UserControl
    {
        /// <summary>
        /// Defaults to 1.0, which means unscaled. Every change goes through ScalePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
          DependencyProperty.Register("Scale", typeof(double),
            typeof(ContentScaleUserControl),
          new UIPropertyMetadata(1.0, ScalePropertyChanged));

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Handles changes to the Scale DependencyProperty.
        /// </summary>
        private void OnScaleChanged(double p)
        {
            Storyboard s = Resources["scaleSB"] as Storyboard;

            // With animations off, the transform is set directly. Stopping the storyboard first
            // keeps an animated value from taking precedence over the new ScaleX/ScaleY. Any
            // exception from Stop is ignored.
            if (!CMyOptions._m.UI.m_bAnimation)
            {
                try
                {
                    s.Stop();
                }
                catch
                {
                }
                ScaleTransform st = (ScaleTransform)((TransformGroup) internalContent.RenderTransform).Children[0];
                st.ScaleX = p;
                st.ScaleY = p;
                return;
            }
            ((DoubleAnimation)(s.Children[0])).To = Scale;
            ((DoubleAnimation)(s.Children[1])).To = Scale;
            s.Begin();
        }

        public object Content
        {
            get
            {
                return GetValue(ContentProperty);
            }
            set
            {
                SetValue(ContentProperty, value);
            }
        }

        public static readonly DependencyProperty ContentProperty =
          DependencyProperty.Register("Content", typeof(object),
            typeof(ContentScaleUserControl));

        /// <summary>
        /// Handles changes to the Scale DependencyProperty.
        /// </summary>
        private static void ScalePropertyChanged(object sender,
          DependencyPropertyChangedEventArgs e)
        {
            (sender as ContentScaleUserControl).OnScaleChanged((double)e.NewValue);
        }

        public ContentScaleUserControl()
        {
            InitializeComponent();
        }
    }

}
