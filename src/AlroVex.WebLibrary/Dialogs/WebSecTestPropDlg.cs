/*
 * Presents the web security test options as a WPF dialog; after the OK handler sets DialogResult,
 * a caller reads the site URL and four warning flags straight from its XAML controls.
 */
namespace AlroVex.WebLibrary.Dialogs
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for WebSecTestPropDlg.xaml
    /// </summary>
    public partial class WebSecTestPropDlg : Window
    {
        public WebSecTestPropDlg()
        {
            this.InitializeComponent();
        }

        public WebSecTestPropDlg(Window owner)
            : this()
        {
            this.Owner = owner;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Returns the text box content exactly as typed.
        /// </summary>
        public string WebsiteURL
        {
            get
            {
                return this.ServerUrl.Text;
            }
        }

        /// <summary>
        /// Comparing with true makes an unchecked or indeterminate (null) box read as false, so
        /// these getters never throw on a null state.
        /// </summary>
        public bool SQLWarnings
        {
            get
            {
                return this.testOnSqlInjection.IsChecked == true;
            }
        }

        public bool IncludeWarnings
        {
            get
            {
                return this.testOnInclude.IsChecked == true;
            }
        }

        public bool XSSWarnings
        {
            get
            {
                return this.testOnXss.IsChecked == true;
            }
        }

        public bool BrokenLinks
        {
            get
            {
                return this.testOnBrokenLinks.IsChecked == true;
            }
        }
    }
}
