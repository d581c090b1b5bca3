/*
 * Handles the window's routed commands by opening one of the library's dialogs. Each handler sets
 * this window as the owner, shows the dialog modally and writes a summary of its properties into
 * the result text. Most dialogs are read only when ShowDialog returns true. The status dialog is
 * read after it closes either way, because its Canceled flag is the result.
 */
using System.Windows;
using System.Windows.Input;
using AlroVex.WebLibrary.Dialogs;

namespace WebLibraryExample
{
    /// <summary>
    /// Opens each dialog of the library modally and writes what it returns
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Options_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PropertiesDlg dlg = new PropertiesDlg();
            dlg.Owner = this;
            result.Text = "Options saved: " + (dlg.ShowDialog() == true);
        }

        private void SqlQuery_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SqlStressPropDlg dlg = new SqlStressPropDlg();
            dlg.Owner = this;
            if (dlg.ShowDialog() == true)
                result.Text = "SQL query " + dlg.SqlQueryName + ": " + dlg.SqlQueryData;
        }

        private void Status_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            StatusDlg dlg = new StatusDlg();
            dlg.Owner = this;
            // The progress values are set before ShowDialog because that call blocks until the
            // dialog closes. With these values the bar opens at 40 of 100.
            dlg.MaximumProgress = 100;
            dlg.StatusProgress = 40;
            dlg.ShowDialog();
            result.Text = "Status canceled: " + dlg.Canceled;
        }

        private void WebAnalyzer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // These two dialogs take their owner through the constructor rather than through the
            // Owner property.
            WebAnalyzerPropDlg dlg = new WebAnalyzerPropDlg(this);
            if (dlg.ShowDialog() == true)
                result.Text = "Analyze " + dlg.WebSiteAddress + ", load balancing " + dlg.LoadBalancing +
                    " x" + dlg.LoadBalancingNumber + ", subpages " + dlg.TestSubpages;
        }

        private void WebSecTest_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WebSecTestPropDlg dlg = new WebSecTestPropDlg(this);
            if (dlg.ShowDialog() == true)
                result.Text = "Security test of " + dlg.WebsiteURL + ", SQL injection " + dlg.SQLWarnings +
                    ", XSS " + dlg.XSSWarnings;
        }
    }
}
