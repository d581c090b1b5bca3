/*
 * Progress window: the caller drives the bar through StatusProgress and MaximumProgress, which
 * pass straight through to the progress bar, and reads Canceled to learn whether the user pressed
 * Cancel, which also closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlroVex.WebLibrary.Dialogs
{
    /// <summary>
    /// Interaction logic for StatusDlg.xaml
    /// </summary>
    public partial class StatusDlg : Window
    {
        public StatusDlg()
        {
            Canceled = false;
            InitializeComponent();
        }

        /// <summary>
        /// The progress bar clamps its value to its range, so with a maximum of 100, setting 150
        /// reads back as 100.
        /// </summary>
        public double StatusProgress
        {
            get
            {
                return statusProgress.Value;
            }
            set
            {
                statusProgress.Value = value;
            }
        }

        public double MaximumProgress
        {
            get
            {
                return statusProgress.Maximum;
            }
            set
            {
                statusProgress.Maximum = value;
            }
        }

        public bool Canceled { get; set; }

        /// <summary>
        /// Asks the bar to redraw and runs any pending layout at once instead of waiting for the
        /// dispatcher to do it.
        /// </summary>
        public void Invalidate()
        {
            statusProgress.InvalidateVisual();
            statusProgress.UpdateLayout();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before Close so it is already true when closing handlers run.
            Canceled = true;
            this.Close();
        }
    }
}
