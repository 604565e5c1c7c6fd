/*
 * Passes files to FisList.Update from startup arguments, drag and drop, or an open-file dialog,
 * and shows the count it returns in a message box per file. Startup and dropped files are all
 * processed before the window closes, while a file picked in the dialog leaves the window open.
 * Window texts come from the Strings resources once the window initializes.
 */
using FisListConverter.Localization;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace FisListConverter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
        void window_initialized(object sender, EventArgs e)
        {
            InfoTextBlock.Text = Strings.InfoText;
            textBlock.Text = Strings.FooterText;
            this.Title = Strings.WindowTitle;
        }
        void window_loaded(object sender, RoutedEventArgs e)
        {
            // Filled by App.OnStartup before the window loads; with no usable arguments the window
            // stays open for a drop or the dialog.
            string[] s = (Application.Current as App).InputFiles;
            if (s.Any())
            {
                foreach (var fileName in s)
                    UpdateFile(fileName);
                Close();
            }
        }
        void drag_enter(object sender, DragEventArgs e)
        {
        }
        void drop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;
            // Several dropped files are processed in order, one message box each.
            foreach (var fileName in (string[])e.Data.GetData(DataFormats.FileDrop))
                UpdateFile(fileName);
            Close();
        }
        void UpdateFile(string fileName)
        {
            int count = FisList.Update(fileName);
            MessageBox.Show(string.Format(Strings.ResultMessage, count), Strings.ResultTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        void link(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://github.com/ValreNix/FisListConverter/releases") { UseShellExecute = true });
        }

        private void openfile(object sender, MouseButtonEventArgs e)
        {
            var d = new OpenFileDialog
            {
                Filter = "FisList Document Container|*.xlsx;*.ods|All Files|*.*"
            };
            // ShowDialog returns a nullable bool, so comparing with true also treats null as
            // cancel.
            if(d.ShowDialog()==true)
            {
                UpdateFile(d.FileName);
            }
        }
    }
}
