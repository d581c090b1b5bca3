/*
 * Edits the shared WHOIS server setting: the constructor copies the stored value into the text
 * box, and OK writes the text back to ProgramProperties, saves it to the registry and ends the
 * dialog.
 */
using System.Windows;
using System.Windows.Controls;
using AlroVex.WebLibrary.Classes;

namespace AlroVex.WebLibrary.Dialogs
{
    /// <summary>
    /// Interaction logic for PropertiesDlg.xaml
    /// </summary>
    public partial class PropertiesDlg : Window
    {
        public PropertiesDlg()
        {
            InitializeComponent();

            LoadProperties();
        }

        void LoadProperties()
        {
            WhoIsServer.Text = ProgramProperties.WebDeveloperProperties.WhoIsServer;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
        }
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            ProgramProperties.WebDeveloperProperties.WhoIsServer = WhoIsServer.Text;
            ProgramProperties.WebDeveloperProperties.SaveProperties();

            // On a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return true, and by then the save above has already run.
            DialogResult = true;
        }
    }
}
