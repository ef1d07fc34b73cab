using System;
using System.Windows;
using System.Windows.Controls;
using was.feature.voicememos;
using was.mobiledevice.devicedata;

/// <summary>
/// The shortest host of the feature: its control bar above the control, a device made on the folder
/// given as the first argument, and the feature's reports in a status line.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        var feature = new VoiceMemosUserControl();
        var statusLine = new TextBlock { Margin = new Thickness(4) };
        feature.FeatureLoadStatusChanged += (sender, e) => statusLine.Text = feature.FeatureLoadStatus.ToString();
        feature.ReportStatus += (sender, status) => statusLine.Text = status.StatusTitle + ": " + status.StatusDescription;
        feature.ReportProgress += (sender, progress) =>
            statusLine.Text = progress.Title + ": " + progress.Description + " (" + progress.ItemCount + " of " + progress.TotalItemCount + ")";

        var layout = new DockPanel();
        DockPanel.SetDock(feature.FeatureControlBarControlsUserControl, Dock.Top);
        DockPanel.SetDock(statusLine, Dock.Bottom);
        layout.Children.Add(feature.FeatureControlBarControlsUserControl);
        layout.Children.Add(statusLine);
        layout.Children.Add(feature);

        var window = new Window { Title = "Voice Memos", Width = 900, Height = 600, Content = layout };
        window.Loaded += (sender, e) => feature.LoadFeatureData(new DeviceData(args[0]));
        window.Closed += (sender, e) => feature.CloseDown();
        new Application().Run(window);
    }
}
