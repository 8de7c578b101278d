/*
 * A templated WPF control that shows a colored tab for a runnable feature. It has two properties,
 * RunnableFeature and ColorOverride, and the template binds to both. The static constructor points
 * WPF at a default style keyed on this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Controls
{
    public class FeatureColorTab : Control
    {
        public static readonly DependencyProperty RunnableFeatureProperty
            = DependencyProperty.Register(nameof(RunnableFeature), typeof(IRunnableFeature), typeof(FeatureColorTab));

        public IRunnableFeature RunnableFeature
        {
            get => (IRunnableFeature)GetValue(RunnableFeatureProperty);
            set => SetValue(RunnableFeatureProperty, value);
        }

        /// <summary>
        /// The default is the shared Brushes.Transparent instance, so a tab that sets no override
        /// starts out transparent.
        /// </summary>
        public static readonly DependencyProperty ColorOverrideProperty
            = DependencyProperty.Register(nameof(ColorOverride), typeof(SolidColorBrush), typeof(FeatureColorTab), new PropertyMetadata(Brushes.Transparent));

        public SolidColorBrush ColorOverride
        {
            get => (SolidColorBrush)GetValue(ColorOverrideProperty);
            set => SetValue(ColorOverrideProperty, value);
        }

        /// <summary>
        /// Without this default style key the tab would have no template of its own.
        /// </summary>
        static FeatureColorTab()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FeatureColorTab), new FrameworkPropertyMetadata(typeof(FeatureColorTab)));
        }
    }
}
