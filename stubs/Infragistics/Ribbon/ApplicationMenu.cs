// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010 keeps its image in ApplicationMenu.ImageProperty). Compiled into InfragisticsWindows (005).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The ribbon's Office 2007 application menu (ApplicationMenu2010 replaces it in the Office2010 mode).
    /// </summary>
    public class ApplicationMenu : ItemsControl
    {
        /// <summary>The image of the application menu's button.</summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image", typeof(ImageSource), typeof(ApplicationMenu), new FrameworkPropertyMetadata(null));

        /// <summary>The image of the application menu's button.</summary>
        public ImageSource Image
        {
            get { return (ImageSource)this.GetValue(ImageProperty); }
            set { this.SetValue(ImageProperty, value); }
        }
    }
}
