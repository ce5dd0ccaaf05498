/*
 * Shows a status indicator on the utilities page. When the page loads, and when the indicator is
 * clicked, the view model's system check runs on a thread-pool thread and the ellipse is filled
 * according to whether every check passed. A click also builds a borderless popup in code that
 * lists each check with a coloured dot, its name and its description. Elements are touched only
 * after control returns to the UI thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FirewallToolkit.Resources;
using FirewallToolkit.ViewModels;
using Wpf.Ui.Controls;
using Button = Wpf.Ui.Controls.Button;
using TextBlock = System.Windows.Controls.TextBlock;

namespace FirewallToolkit.Views.Pages;

#pragma warning disable CA1822

public partial class UtilitiesPage : Page {
	public UtilitiesPage() {
		InitializeComponent();
		// Loaded fires each time the page enters the visual tree, so the check runs again on each
		// return to the page.
		Loaded += (_, _) => {
			if (DataContext is UtilitiesViewModel vm) {
				System.Threading.Tasks.Task.Run(() => {
					vm.CheckSystemStatus();
					var checks = vm.GetLastStatusChecks();
					// A null result gives the failure fill, but an empty list gives the success
					// fill, because All is true when there are no items.
					var allOk = checks != null && checks.All(c => c.Ok);
					// Fill must be set on the dispatcher thread, so the update is marshalled back
					// to it.
					Dispatcher.BeginInvoke(() => UpdateStatusIcon(allOk));
				});
			}
		};
	}

	/// <summary>
	/// The popup's per-check dots use the same two colours.
	/// </summary>
	private void UpdateStatusIcon(bool allOk) {
		if (allOk)
			SystemStatusEllipse.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x4C, 0xAF, 0x50));
		else
			SystemStatusEllipse.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xF4, 0x43, 0x36));
	}

	private async void SystemStatusIcon_Click(object sender, MouseButtonEventArgs e) {
		if (DataContext is UtilitiesViewModel vm) {
			// The await resumes on the UI thread, so the window and controls below are created
			// there.
			var checks = await System.Threading.Tasks.Task.Run(() => {
				vm.CheckSystemStatus();
				return vm.GetLastStatusChecks();
			});
			// A null or empty result leaves the icon as it was and opens no popup.
			if (checks == null || checks.Count == 0) return;
			var allOk = checks.All(c => c.Ok);
			UpdateStatusIcon(allOk);
			var title = allOk ? Strings.Status_Title_AllEnabled : Strings.Status_Title_ConfigRequired;
			var owner = Window.GetWindow(this);
			var panel = new StackPanel();
			var border = new Border {
				Padding = new Thickness(20, 16, 20, 16),
				CornerRadius = new CornerRadius(12),
				Background = (System.Windows.Media.Brush)FindResource(AppConstants.UI.ColorSurface),
				BorderBrush = (System.Windows.Media.Brush)FindResource(AppConstants.UI.ColorBorder),
				BorderThickness = new Thickness(1),
				Child = panel
			};
			// WPF accepts AllowsTransparency only with WindowStyle.None. The transparent
			// background lets the border's rounded corners show.
			var win = new Window {
				WindowStyle = WindowStyle.None,
				ResizeMode = ResizeMode.NoResize,
				SizeToContent = System.Windows.SizeToContent.WidthAndHeight,
				MinHeight = 0,
				MinWidth = 0,
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false,
				AllowsTransparency = true,
				Background = System.Windows.Media.Brushes.Transparent,
				Content = border
			};
			var titleText = new TextBlock {
				Text = title,
				FontWeight = FontWeights.SemiBold,
				FontSize = 14,
				Foreground = (System.Windows.Media.Brush)FindResource(AppConstants.UI.ColorTextPrimary),
				Margin = new Thickness(0, 0, 0, 10)
			};
			panel.Children.Add(titleText);
			// Each check is deconstructed into name, pass flag and description, giving one row per
			// check in list order.
			foreach (var (name, ok, desc) in checks) {
				var itemPanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(0, 3, 0, 3) };
				var icon = new TextBlock {
					Text = "●",
					FontSize = 14,
					Foreground = ok
						? new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x4C, 0xAF, 0x50))
						: new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xF4, 0x43, 0x36)),
					VerticalAlignment = System.Windows.VerticalAlignment.Center,
					Margin = new Thickness(0, 0, 8, 0)
				};
				itemPanel.Children.Add(icon);
				// With wrapping on, the 400 MaxWidth stops SizeToContent from widening the popup
				// to fit long descriptions.
				var label = new TextBlock {
					Text = name + ": " + desc,
					FontSize = 12,
					Foreground = (System.Windows.Media.Brush)FindResource(AppConstants.UI.ColorTextSecondary),
					TextWrapping = System.Windows.TextWrapping.Wrap,
					MaxWidth = 400,
					VerticalAlignment = System.Windows.VerticalAlignment.Center
				};
				itemPanel.Children.Add(label);
				panel.Children.Add(itemPanel);
			}
			var closeButton = new Button {
				Content = Strings.BtnClose,
				Appearance = ControlAppearance.Primary,
				HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
				Margin = new Thickness(0, 12, 0, 0),
				Padding = new Thickness(12, 4, 12, 4),
				FontSize = 12
			};
			closeButton.Click += (_, __) => win.Close();
			panel.Children.Add(closeButton);
			// DragMove throws when the left button is no longer pressed, so the exception is
			// swallowed to keep the handler from crashing.
			border.MouseLeftButtonDown += (_, __) => { try { win.DragMove(); } catch { } };
			// Show is modeless and returns at once, so each click can open another popup, and each
			// popup closes only through its button.
			win.Show();
		}
	}
}
