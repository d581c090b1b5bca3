/*
 * Presents the options for a web analysis run as a WPF dialog whose properties read and write its
 * XAML controls directly, so no value is kept anywhere but in the controls. InitializeComponent in
 * the parameterless constructor creates those controls, and the owner constructor chains to it
 * first. After the OK handler sets DialogResult, a caller reads the address, test flags, repeat
 * count and script extension through the properties.
 */
namespace AlroVex.WebLibrary.Dialogs
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for WebAnalyzerPropDlg.xaml
    /// </summary>
    public partial class WebAnalyzerPropDlg : Window
    {
        public WebAnalyzerPropDlg()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the default constructor so the controls exist before Owner is set; an owned
        /// window stays above its owner and closes with it.
        /// </summary>
        public WebAnalyzerPropDlg(Window owner)
            : this()
        {
            this.Owner = owner;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it and makes ShowDialog
        /// return true.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Checks all six test boxes but leaves the subpage box and the text fields as they are,
        /// and never unchecks anything.
        /// </summary>
        private void fullTest_Click(object sender, RoutedEventArgs e)
        {
            this.testBasictest.IsChecked = true;
            this.testExternalLinks.IsChecked = true;
            this.testInternalLinks.IsChecked = true;
            this.testGoogleRank.IsChecked = true;
            this.testHttprequestHeaders.IsChecked = true;
            this.testLoadBalancing.IsChecked = true;
        }

        public string WebSiteAddress
        {
            get
            {
                return this.ServerUrl.Text;
            }
        }

        /// <summary>
        /// Each bool getter in this class casts the nullable IsChecked, so a box in the
        /// indeterminate (null) state throws InvalidOperationException rather than reading as
        /// false.
        /// </summary>
        public bool TestSubpages
        {
            get
            {
                return (bool)this.TestSubPages.IsChecked;
            }
        }

        public bool BasicTests
        {
            get
            {
                return (bool)this.testBasictest.IsChecked;
            }
            set
            {
                this.testBasictest.IsChecked = value;
            }
        }

        public bool LoadBalancing
        {
            get
            {
                return (bool)this.testLoadBalancing.IsChecked;
            }
            set
            {
                this.testLoadBalancing.IsChecked = value;
            }
        }

        /// <summary>
        /// Any text int.Parse rejects, such as an empty box, "ten" or "99999999999", reads as 20,
        /// while "35" reads as 35; the setter writes the number back as text, so a value set here
        /// reads back unchanged.
        /// </summary>
        public int LoadBalancingNumber
        {
            get
            {
                try
                {
                    return int.Parse(this.testLoadBalancingTimes.Text);
                }
                catch (System.Exception)
                {
                    return 20;
                }
            }
            set
            {
                this.testLoadBalancingTimes.Text = value.ToString();
            }
        }

        public bool InternalLinkList
        {
            get
            {
                return (bool)this.testInternalLinks.IsChecked;
            }
            set
            {
                this.testInternalLinks.IsChecked = value;
            }
        }

        public bool ExternalLinkList
        {
            get
            {
                return (bool)this.testExternalLinks.IsChecked;
            }
            set
            {
                this.testExternalLinks.IsChecked = value;
            }
        }

        public bool Headers
        {
            get
            {
                return (bool)this.testHttprequestHeaders.IsChecked;
            }
            set
            {
                this.testHttprequestHeaders.IsChecked = value;
            }
        }

        public bool GoogleRank
        {
            get
            {
                return (bool)this.testGoogleRank.IsChecked;
            }
            set
            {
                this.testGoogleRank.IsChecked = value;
            }
        }

        public string Extension
        {
            get
            {
                return this.ScriptExtension.Text;
            }
            set
            {
                this.ScriptExtension.Text = value;
            }
        }
    }
}
