/*
 * When the panel's DataContext becomes a ReportDefinitionPanelViewModel, the panel fills its
 * TabControl with tabs for that report. It asks the view model's ControlService for the tabs of
 * the report's type and wraps each one in a TabItem titled by its Header. If the service returns
 * null and the report is a Layout report, a single Layout tab is added instead. After that, the
 * first tab is selected if none is selected yet.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for ReportDefinitionPanel.xaml
    /// </summary>
    public partial class ReportDefinitionPanel : UserControl
    {
        public ReportDefinitionPanel()
        {
            InitializeComponent();

            // Tabs are built in the handler instead of here because they depend on the view model,
            // which is only available once DataContext is assigned.
            DataContextChanged += OnDataContextChanged;
        }
        
        private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Any other DataContext, including null, leaves the existing tabs as they are.
            if (DataContext is not ReportDefinitionPanelViewModel panelModel) return;
            
            // Add our tabs
            var reportTabs = panelModel.ControlService.Create(panelModel.Report.ReportType);
            if (reportTabs != null)
            {
                foreach (var tab in reportTabs)
                {
                    var tabItem = new TabItem()
                    {
                        Header = tab.Header,
                        Content = tab
                    };
                    // Items are appended and never cleared, so each new view model assignment adds
                    // to the tabs already present.
                    TabControl.Items.Add(tabItem);
                }
            }
            else if (panelModel.Report.ReportType == ReportType.Layout)
            {
                var tabItem = new TabItem()
                {
                    Header = "Layout",
                    Content = new ReportLayoutTab()
                };
                TabControl.Items.Add(tabItem);
            }

            if (TabControl.SelectedItem == null && TabControl.Items.Count > 0)
            {
                TabControl.SelectedItem = TabControl.Items[0];
            }
        }
    }
}
