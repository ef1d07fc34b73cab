// Stand-in for the host's dialogs in was.core, which can't be had: each shows itself over its parent grid until
// its OK button dismisses it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace was.core.common.controls
{
    public abstract class GridDialogUserControl : UserControl
    {
        private readonly TextBlock message = new TextBlock { Margin = new Thickness(12), TextWrapping = TextWrapping.Wrap };
        private Grid parentGrid;

        protected GridDialogUserControl()
        {
            var buttonOk = new Button { Content = "OK", Margin = new Thickness(12), MinWidth = 80 };
            buttonOk.Click += (sender, e) => Visibility = Visibility.Collapsed;
            var panel = new StackPanel();
            panel.Children.Add(message);
            panel.Children.Add(buttonOk);
            Content = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Child = panel
            };
            // The translucent background covers the grid, so nothing under it takes a click until dismissed.
            Background = new SolidColorBrush(Color.FromArgb(160, 255, 255, 255));
            Visibility = Visibility.Collapsed;
        }

        public void SetParent(Grid grid)
        {
            parentGrid = grid;
        }

        public void ShowDialog()
        {
            message.Text = Message;
            Panel.SetZIndex(this, parentGrid.Children.Count);
            Visibility = Visibility.Visible;
        }

        protected abstract string Message { get; }
    }

    public class DemoModeUserControl : GridDialogUserControl
    {
        protected override string Message => "Demo mode: copying needs a licence.";
    }

    public class CopyToPCCompleteUserControl : GridDialogUserControl
    {
        public int DemonstrationCopiesRemaining { get; set; }

        public string SaveFolder { get; set; }

        protected override string Message => "Copied to " + SaveFolder + ".\nDemonstration copies remaining: " + DemonstrationCopiesRemaining;
    }
}
