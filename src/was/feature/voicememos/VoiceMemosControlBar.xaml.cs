using System;
using System.Windows;
using System.Windows.Controls;
using was.core.common;

namespace was.feature.voicememos
{
	/// <summary>
	/// Логика взаимодействия для VoiceMemosControlBar.xaml
	/// </summary>
	public partial class VoiceMemosControlBar : UserControl
	{
		/// <summary>
		/// Raised only when the copy button is clicked. The routed event arguments are passed on
		/// unchanged.
		/// </summary>
		internal event EventHandler CopyRequested;

		public VoiceMemosControlBar()
		{
			InitializeComponent();
		}

		public void Show()
		{
			buttonCopy.Visibility = System.Windows.Visibility.Visible;
		}

		public void Hide()
		{
			// Hidden keeps the button's layout space, so the bar does not change size.
			buttonCopy.Visibility = System.Windows.Visibility.Hidden;
		}

		private void OnExportItemClick(object sender, System.Windows.RoutedEventArgs e)
		{
			if (CopyRequested != null)
				CopyRequested(this, e);
		}
	}
}
