/*
 * Window that displays an HTML string in a WebBrowser control.
 */
using System.Windows;
using System.Windows.Controls;
using Analytic.Engine;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for HtmlViewerWindow.xaml
    /// </summary>
    internal partial class HtmlViewerWindow : CustomWindow
    {
        /// <summary>
        /// Write-only. Each assignment makes Browser render the given markup, so it can only be set
        /// after the constructor has run.
        /// </summary>
        public string HtmlString
        {
            set
            {
                Browser.NavigateToString(value);
            }
        }
        
        public HtmlViewerWindow()
        {
            InitializeComponent();
        }
    }
}
