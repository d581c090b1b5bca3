/*
 * Dialog for a query's name and text. Both properties read and write the text boxes directly, so
 * they work only after InitializeComponent has run. Values set before the dialog is shown appear
 * in it, and edits are read back through the same properties. The button ends the dialog with a
 * true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AlroVex.WebLibrary.Dialogs
{
    /// <summary>
    /// Interaction logic for SqlStressPropDlg.xaml
    /// </summary>
    public partial class SqlStressPropDlg : Window
    {
        public SqlStressPropDlg()
        {
            InitializeComponent();

            Window_Activated(null, null);
        }

        public string SqlQueryData
        {
            get
            {
                return queryData.Text;
            }
            set
            {
                queryData.Text = value;
            }
        }

        public string SqlQueryName
        {
            get
            {
                return queryName.Text;
            }
            set
            {
                queryName.Text = value;
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult throws InvalidOperationException unless the window was opened
            // with ShowDialog.
            DialogResult = true;
            this.Close();
        }
    }
}
