/*
 * Shows an exception's details in a window and, once the window has loaded, posts an error report
 * built from the optional session and the same text on a separate thread. The user can also copy
 * the text to the clipboard, and a null session falls back to placeholder values.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Analytic.Schools;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Media.Animation;
using System.Threading;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for UnhandledExceptionWindow.xaml
    /// </summary>
    public partial class UnhandledExceptionWindow : Window
    {
        /// <summary>
        /// Where the error report is posted; a program or a run points it at this machine.
        /// </summary>
        public static string ErrorReportUrl { get; set; } = "https://api.errorreports.example/error-report";

        private Session Session { get; set; }
        private string InfoText { get; set; } = "";
        public UnhandledExceptionWindow(Exception exception, Session session)
        {
            InitializeComponent();
            Session = session;
            // First line is the session's AppID (or "NoSession"), then the exception type and
            // message, a separator line, then the stack trace.
            InfoText = $"{Session?.AppID.ToString() ?? "NoSession"}:: {exception.GetType()}: {exception.Message}\r\n" +
                       $"*******************************************************\r\n" +
                       $"{exception.StackTrace}";
            InfoTextBox.Text = InfoText;

            // The report is sent only after the window has loaded, not during construction.
            Loaded += HandleLoaded;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            // With no session, every string field is empty and Year is 0.
            var userInfo = new ErrorReport
            {
                Client = Session?.Client ?? "",
                UserID = Session?.UserID ?? "",
                Clone = Session?.Clone ?? "",
                Version = Session?.Version ?? "",
                Year = Session?.Year ?? 0,
                Data = InfoText,
                IsClientError = true,
            };

            // Posting runs off the UI thread, so the window stays responsive while the request is
            // in flight.
            new Thread(new ThreadStart(async () =>
            {
                Thread.CurrentThread.IsBackground = true;

                // The URL is read at send time, so a value set before loading takes effect.
                string endpoint = ErrorReportUrl;

                // Any exception from encoding or posting is discarded, so a failed report never
                // raises a second error.
                try
                {
                    // The whole report travels as JSON in a single form field named "data".
                    var values = new Dictionary<string, string> { { "data", userInfo.MsgEncode().ToJsonString() } };
                    var client = new HttpClient();
                    var content = new FormUrlEncodedContent(values);

                    await client.PostAsync(endpoint, content);
                }
                catch (Exception) { }

            })).Start();
        }

        private void HandleCopyClipboardButton(object sender, RoutedEventArgs e)
        {
            // Copies whatever the text box currently shows, which starts as InfoText.
            Clipboard.SetText(InfoTextBox.Text);
            MessageBox.Show("The error information has been copied to the " +
                            "clipboard. To help improve the product, please paste this " +
                            "information into an email to send to Contoso or your HR " +
                            "administrator.", "Error Info Copied", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
