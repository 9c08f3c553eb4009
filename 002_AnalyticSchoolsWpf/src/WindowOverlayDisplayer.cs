/*
 * Places overlay controls inside a host window's overlay panel, each on its own dimmed backdrop,
 * and hands keyboard focus back when they close. ShowOverlay appends a backdrop and then the
 * control, and pushes the element that had focus. CloseOverlay removes the last two children and
 * pops that element to restore focus. Shows and closes therefore pair up last in, first out, so
 * nested overlays close from the top down.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using Analytic.Engine.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;
using System.Linq;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	///     Bundles up an WPF window that implements the IOverlayContainer so that we can show an overlay
	///     It also manages the state of which elements had input focus prior to showing the overlay
	/// </summary>
	public class WindowOverlayDisplayer:IOverlayDisplayer
	{
		// ReSharper disable once MemberCanBePrivate.Global
		/// <summary>
		/// The window we are using to display our overly in
		/// </summary>
		public IOverlayContainer Window { get; set; }

		/// <summary>
		/// True while the panel has any child, and a backdrop alone counts.
		/// </summary>
		public bool IsOverlayShown =>
			Window?.OverlayContainer != null && Window.OverlayContainer.Children.Count > 0;

		/// <summary>
		/// Holds one entry for each shown overlay, and each entry is matched by a pop in
		/// CloseOverlay.
		/// </summary>
		private Stack<IInputElement> PreviouslyFocusedElements { get; set; } = new Stack<IInputElement>();

		public WindowOverlayDisplayer()
		{
		}

		public WindowOverlayDisplayer(IOverlayContainer overlayContainer)
		{
			Window = overlayContainer;
		}

		
		/// <summary>
		/// Allows subclasses to provide the Overlay Container that should be used to display this overlay in
		/// This way implementers can do anything they need to ensure window is available
		/// </summary>
		protected virtual IOverlayContainer GetOverlayContainer()
		{
			// The base returns null, so ShowOverlay keeps whatever Window was set; a subclass that
			// returns a container replaces Window on every show.
			return null;
		}

		#region IOverlayDisplayer

		public void ShowOverlay(ContentControl userControl)
		{

			var overlayContainer = GetOverlayContainer();
			if (overlayContainer !=null)
				Window = overlayContainer;
			
			if (Window == null)
				return;

			if (Window.OverlayContainer == null)
				return;
		
			// A null control becomes an empty ContentControl, so each show still adds exactly two
			// children to match the two removals in CloseOverlay.
			if (userControl == null)
				userControl = new ContentControl();

			userControl.HorizontalAlignment = HorizontalAlignment.Stretch;
			userControl.VerticalAlignment = VerticalAlignment.Stretch;

			// Recorded before the new control takes focus, so that CloseOverlay can return focus
			// to it.
			PreviouslyFocusedElements.Push(Keyboard.FocusedElement);

			//add backdrop to overlay
			var backdrop = new Grid()
			{
				Background = (SolidColorBrush) ((FrameworkElement) Window.OverlayContainer).FindResource(
					"PopupOverlayBackground")
			};

			// The backdrop goes in first, so the control added after it is drawn above it; its
			// brush is the PopupOverlayBackground resource, looked up starting from the panel.
			Window.OverlayContainer.Children.Add(backdrop);

			Window.OverlayContainer.Children.Add(userControl);

			// This is always Visible here, since at least the two new children are present.
			Window.OverlayContainer.Visibility = Window.OverlayContainer.Children.Count > 0
				? Visibility.Visible
				: Visibility.Hidden;

			// Focus failures are ignored, so a focus problem never stops the overlay from showing.
			try
			{
				userControl.Focus();
			}
			catch (Exception)
			{
				//ignored
			}
		}

		public void CloseOverlay()
		{
			if (Window == null)
				return;

			if (Window.OverlayContainer == null)
				return;
			
			// Removes the top control and then its backdrop; each removal checks the count first,
			// so an uneven panel never throws.
			if (Window.OverlayContainer.Children.Count > 0)
				Window.OverlayContainer.Children.RemoveAt(Window.OverlayContainer.Children.Count - 1);

			if (Window.OverlayContainer.Children.Count > 0)
				Window.OverlayContainer.Children.RemoveAt(Window.OverlayContainer.Children.Count - 1);

			// When an earlier overlay remains, its control, which is now last, gets focus first.
			if (Window.OverlayContainer.Children.Count > 0)
				Window.OverlayContainer.Children[Window.OverlayContainer.Children.Count - 1].Focus();

			Window.OverlayContainer.Visibility = Window.OverlayContainer.Children.Count > 0
				? Visibility.Visible
				: Visibility.Hidden;

			// The pop then moves keyboard focus to the element recorded for the closed overlay;
			// the check skips this when ShowOverlay returned before pushing anything.
			if (PreviouslyFocusedElements.Any())
				Keyboard.Focus(PreviouslyFocusedElements.Pop());
		}

		#endregion
	}
}
