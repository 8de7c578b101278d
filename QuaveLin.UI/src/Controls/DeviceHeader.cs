/*
 * A templated WPF control that shows a device heading. It has no logic of its own: each setting is
 * a dependency property that the control's template reads by binding, so the values can come from
 * styles, bindings or triggers. The defaults are a full-color classic blue logo at 72 by 72 and a
 * zero title margin.
 */
using System.Windows;
using System.Windows.Controls;
using QuaveLin.UI.Devices;

namespace QuaveLin.UI.Controls
{
    public class DeviceHeader : Control
    {
        /// <summary>
        /// The default logo kind lives in the property metadata, so every header that never sets
        /// IntelLogo shows the classic blue full-color logo.
        /// </summary>
        public static readonly DependencyProperty IntelLogoProperty
            = DependencyProperty.Register(nameof(IntelLogo), typeof(IntelLogoKind), typeof(DeviceHeader), new PropertyMetadata(IntelLogoKind.ClassicBlueFullColor));

        public IntelLogoKind IntelLogo
        {
            get => (IntelLogoKind)GetValue(IntelLogoProperty);
            set => SetValue(IntelLogoProperty, value);
        }

        /// <summary>
        /// There is no default here, so Device stays null until it is bound, and the template has
        /// to cope with a null device.
        /// </summary>
        public static readonly DependencyProperty DeviceProperty
            = DependencyProperty.Register(nameof(Device), typeof(IDevice), typeof(DeviceHeader));

        public IDevice Device
        {
            get => (IDevice)GetValue(DeviceProperty);
            set => SetValue(DeviceProperty, value);
        }

        /// <summary>
        /// Width and height default to 72 separately, so setting only one of them leaves the other
        /// at 72.
        /// </summary>
        public static readonly DependencyProperty LogoHeightProperty
            = DependencyProperty.Register(nameof(LogoHeight), typeof(double), typeof(DeviceHeader), new PropertyMetadata(72.0));

        public double LogoHeight
        {
            get => (double)GetValue(LogoHeightProperty);
            set => SetValue(LogoHeightProperty, value);
        }

        public static readonly DependencyProperty LogoWidthProperty
            = DependencyProperty.Register(nameof(LogoWidth), typeof(double), typeof(DeviceHeader), new PropertyMetadata(72.0));

        public double LogoWidth
        {
            get => (double)GetValue(LogoWidthProperty);
            set => SetValue(LogoWidthProperty, value);
        }

        public static readonly DependencyProperty TitleStyleProperty
            = DependencyProperty.Register(nameof(TitleStyle), typeof(Style), typeof(DeviceHeader));

        public Style TitleStyle
        {
            get => (Style)GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }

        public static readonly DependencyProperty TitleMarginProperty
            = DependencyProperty.Register(nameof(TitleMargin), typeof(Thickness), typeof(DeviceHeader), new PropertyMetadata(new Thickness(0)));

        public Thickness TitleMargin
        {
            get => (Thickness)GetValue(TitleMarginProperty);
            set => SetValue(TitleMarginProperty, value);
        }

        /// <summary>
        /// Overriding the default style key makes WPF look for a style keyed on DeviceHeader and
        /// take its template from there. Without this override the control would use the base
        /// Control style and render nothing.
        /// </summary>
        static DeviceHeader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceHeader), new FrameworkPropertyMetadata(typeof(DeviceHeader)));
        }
    }
}
