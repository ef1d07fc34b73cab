// Stand-in for the DevExpress WPF controls, which are not served: no theming, and a plain text box for the search control.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Core
{
    public enum Theme
    {
        Office2019White
    }

    public static class ThemeManager
    {
        public static void SetTheme(DependencyObject element, Theme theme)
        {
        }
    }
}

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// A text box whose typed text sets SearchText.
    /// </summary>
    public class SearchControl : TextBox
    {
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register(nameof(SearchText), typeof(string), typeof(SearchControl), new PropertyMetadata(string.Empty));

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            SearchText = Text;
        }
    }
}
