/*
 * Shows a wait message over the window and, when built with a client connection, a progress bar
 * driven by progress messages from that connection. The connection constructor subscribes
 * OnMsgReceived, which keeps only progress messages, reads Value, Text and IsMax from them, and
 * passes each value to a setter that applies it on the UI dispatcher. Progress and ProgressMax
 * share one change callback that recomputes ProgressBarWidth as a fraction of ProgressBarMaxWidth.
 * Close must be called when the overlay is finished so that the subscription is dropped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Analytic.Engine;

namespace Analytic.Schools.Wpf
{
	/// <summary>
	/// Interaction logic for WaitOverlay.xaml
	/// </summary>
	public partial class WaitOverlay : UserControl, INotifyPropertyChanged
	{
		public WaitOverlay()
		{
			InitializeComponent();
			// Replaces the grey default of MessagePanelBackgroundProperty with the TitleBarBrush
			// resource, but only when that key resolves to a Brush.
			if (FindResource("TitleBarBrush") is Brush titleBarBrush)
				MessagePanelBackground = titleBarBrush;
		}

		/// <summary>
		/// Chains to the parameterless constructor for the brush setup, then subscribes to the
		/// connection and turns progress mode on; the overlay stays subscribed until Close is
		/// called.
		/// </summary>
		public WaitOverlay(IClientConnection connection) : this()
		{
			Connection = connection;
			connection.MsgReceived += OnMsgReceived;

			ShowProgressMode = true;
		}

		/// <summary>
		///     Clean up the client resources after we are done
		/// </summary>
		public void Close()
		{
			// Detaching the handler stops the connection from holding a reference to this overlay
			// and from changing its properties after it is gone; overlays built without a
			// connection have nothing to detach.
			if (Connection != null)
				Connection.MsgReceived -= OnMsgReceived;
		}

		/// <summary>
		/// Whatever thread raises this event, every property change goes through the setters below,
		/// which run on the application dispatcher.
		/// </summary>
		private void OnMsgReceived(object sender, MsgReceivedEventArgs e)
		{
			// Every other kind of message on the connection is ignored.
			if (!SpecialMessage.IsSpecialMessage(e.Msg, SpecialMessageType.Progress))
				return;
			var data = (MsgDataMap) SpecialMessage.GetSpecialMessageData(e.Msg, SpecialMessageType.Progress);
			if (!data.ContainsKey("Value")) //Defensive check since this is arbitrary data
				return;
			var progressValue = data.GetInt32("Value");
			// Text defaults to empty and IsMax to false, so a message that carries only Value is a
			// plain progress step and leaves the wait message unchanged.
			var message = data.GetValue("Text", "");
			var isMax = data.GetBoolean("IsMax", false);
			if (message != "")
				SetWaitMessage(message);
			// One integer serves both roles: Value 200 with IsMax true sets ProgressMax to 200,
			// while Value 50 without IsMax sets Progress to 50.
			if (isMax)
				SetProgressMax(progressValue);
			else
				SetProgress(progressValue);
		}

		#region INotifyPropertyChanged Implementation

		/// <summary>
		///     Used to indicate that a property has changed its value
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		///     Raises the <see cref="PropertyChanged" /> event
		/// </summary>
		/// <param name="propertyName">The name of the property to specify in the arguments.</param>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Dependency Properties

		/// <summary>
		///     Indicates whether or not we should show the message panel at the center of this overlay
		/// </summary>
		public bool ShowMessagePanel
		{
			get => (bool) GetValue(ShowMessagePanelProperty);
			// These CLR wrappers raise PropertyChanged on top of the dependency property system; a
			// binding or style that writes the dependency property calls SetValue directly and
			// skips this event.
			set
			{
				if (ShowMessagePanel == value)
					return;
				SetValue(ShowMessagePanelProperty, value);
				OnPropertyChanged(nameof(ShowMessagePanel));
			}
		}

		public static readonly DependencyProperty ShowMessagePanelProperty = DependencyProperty.Register(nameof(ShowMessagePanel), typeof(bool), typeof(WaitOverlay),
			new PropertyMetadata(true));

		public Brush MessagePanelBackground
		{
			get => (Brush) GetValue(MessagePanelBackgroundProperty);
			set
			{
				if (Equals(MessagePanelBackground, value))
					return;
				SetValue(MessagePanelBackgroundProperty, value);
				OnPropertyChanged(nameof(MessagePanelBackground));
			}
		}

		public static readonly DependencyProperty
			MessagePanelBackgroundProperty = DependencyProperty.Register(nameof(MessagePanelBackground), typeof(Brush), typeof(WaitOverlay),
				new PropertyMetadata(new SolidColorBrush(Color.FromRgb(130, 130, 130))));

		public int Progress
		{
			get => (int) GetValue(ProgressProperty);
			set
			{
				if (Progress == value)
					return;
				SetValue(ProgressProperty, value);
				OnPropertyChanged(nameof(Progress));
			}
		}

		public int ProgressMax
		{
			get => (int) GetValue(ProgressMaxProperty);
			set
			{
				if (ProgressMax == value)
					return;
				SetValue(ProgressMaxProperty, value);
				OnPropertyChanged(nameof(ProgressMax));
			}
		}

		/// <summary>
		/// Both progress properties share OnProgressChange, so a change from any source, bindings
		/// included, recomputes the bar width.
		/// </summary>
		public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(nameof(Progress), typeof(int), typeof(WaitOverlay),
			new FrameworkPropertyMetadata(0, OnProgressChange));

		public static readonly DependencyProperty ProgressMaxProperty = DependencyProperty.Register(nameof(ProgressMax), typeof(int), typeof(WaitOverlay),
			new FrameworkPropertyMetadata(0, OnProgressChange));

		/// <summary>
		/// This is the bar width reached when Progress equals ProgressMax, and it defaults to 150.
		/// </summary>
		public int ProgressBarMaxWidth
		{
			get => _progressBarMaxWidth;
			set
			{
				if (_progressBarMaxWidth == value)
					return;
				_progressBarMaxWidth = value;
				OnPropertyChanged();
			}
		}

		private int _progressBarMaxWidth = 150;


		public bool ShowProgressMode
		{
			get => (bool) GetValue(ShowProgressModeProperty);
			set
			{
				if (ShowProgressMode == value)
					return;
				SetValue(ShowProgressModeProperty, value);
				OnPropertyChanged(nameof(ShowProgressMode));
			}
		}

		public static readonly DependencyProperty ShowProgressModeProperty = DependencyProperty.Register(nameof(ShowProgressMode), typeof(bool), typeof(WaitOverlay),
			new PropertyMetadata(false));

		public string Message
		{
			get => (string) GetValue(MessageProperty);
			set
			{
				if (String.Equals(Message, value, StringComparison.Ordinal))
					return;
				SetValue(MessageProperty, value);
				OnPropertyChanged(nameof(Message));
			}
		}

		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(WaitOverlay),
			new PropertyMetadata("Please wait..."));

		/// <summary>
		/// In this class only UpdateProgressBarWidth writes this value.
		/// </summary>
		public int ProgressBarWidth
		{
			get => _progressBarWidth;
			set
			{
				if (_progressBarWidth == value)
					return;
				_progressBarWidth = value;
				OnPropertyChanged();
			}
		}

		private int _progressBarWidth;

		private void UpdateProgressBarWidth()
		{
			// Scales Progress by ProgressMax onto ProgressBarMaxWidth and truncates the result:
			// Progress 30 of ProgressMax 120 with a maximum width of 150 gives 0.25 * 150 = 37.5,
			// stored as 37. A ProgressMax of 0 yields 0 rather than dividing by zero.
			ProgressBarWidth = ProgressMax == 0 ? 0 : (int) ((double) Progress / ProgressMax * ProgressBarMaxWidth);
		}

		private static void OnProgressChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback is static and receives its owner as a plain DependencyObject, so it
			// checks the type before using it.
			if (!(d is WaitOverlay me))
				return;
			me.UpdateProgressBarWidth();
		}

		#endregion

		/// <summary>
		/// Held so Close can unsubscribe from the same connection the constructor subscribed to; it
		/// is null for overlays made with the parameterless constructor.
		/// </summary>
		private IClientConnection Connection
		{
			get => _connection;
			set
			{
				if (Equals(_connection, value))
					return;
				_connection = value;
				OnPropertyChanged();
			}
		}

		private IClientConnection _connection;

		private void SetProgress(int value)
		{
			// Invoke blocks the caller until the UI thread has applied the value, because
			// dependency properties can only be set on the thread that owns the control.
			Application.Current.Dispatcher.Invoke(() =>
			{
				Progress = value;
				UpdateProgressBarWidth();
			});
		}

		private void SetProgressMax(int value)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				ProgressMax = value;
				UpdateProgressBarWidth();
			});
		}

		private void SetWaitMessage(string message)
		{
			Application.Current.Dispatcher.Invoke(() => { Message = message; });
		}
	}
}
