/*
 * Shows or hides the copy button and passes clicks handled by OnExportItemClick on as a
 * CopyRequested event.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace was.feature.voicememos
{
	/// <summary>
	/// Логика взаимодействия для VoiceMemosControlBar.xaml
	/// </summary>
	public partial class VoiceMemosControlBar : UserControl
	{
		internal event EventHandler CopyRequested;

		public VoiceMemosControlBar()
		{
			InitializeComponent();
		}

		public void Show()
		{
			buttonCopy.Visibility = Visibility.Visible;
		}

		public void Hide()
		{
			// Hidden still reserves the button's layout space, unlike Collapsed, so the bar does
			// not reflow.
			buttonCopy.Visibility = Visibility.Hidden;
		}

		private void OnExportItemClick(object sender, RoutedEventArgs e)
		{
			// With no subscribers the click is ignored; otherwise the routed event args are passed
			// through unchanged.
			if (CopyRequested != null)
				CopyRequested(this, e);
		}
	}
}
