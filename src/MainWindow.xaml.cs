using FisListConverter.Localization;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
        void window_loaded(object sender, EventArgs e)
        {
            InfoTextBlock.Text = Strings.InfoText;
            this.Title = Strings.WindowTitle;
        }
        void title_loaded(object sender, RoutedEventArgs e)
        {
            string[] s = (Application.Current as App).InputFiles;
            // Files given on the command line are processed at load and the window then closes
            // unattended.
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
            foreach (var fileName in (string[])e.Data.GetData(DataFormats.FileDrop))
                UpdateFile(fileName);
            Close();
        }
        void UpdateFile(string fileName)
        {
            // The backup goes beside the original as Old_ plus a timestamp to the second plus the
            // file name; File.Copy throws if that name already exists.
            var n = Path.Combine(Path.GetDirectoryName(fileName), $"Old_{DateTime.Now:yyyy.MM.dd. HH-mm-ss}_{Path.GetFileName(fileName)}");
            // Copying before the archive is opened for update keeps the backup unchanged.
            File.Copy(fileName, n);
            int count = 0;
            using (var file = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
            using (ZipArchive archive = new ZipArchive(file, ZipArchiveMode.Update))
            {
                var entry = archive.Entries.FirstOrDefault(e => e.FullName.EndsWith(".csv", StringComparison.CurrentCultureIgnoreCase));
                List<string> l = new List<string>();
                using (var r = new StreamReader(entry.Open()))
                {
                    while (r.Peek() >= 0)
                    {
                        var d = r.ReadLine().Split('\t');
                        // Only the sixth tab-separated field is compared, exactly and
                        // case-sensitively.
                        if (d[5] == "UBD")
                        {
                            d[5] = "BUD";
                            count++;
                        }
                        var g = String.Join("\t", d);
                        l.Add(g);
                    }
                }
                // All lines were buffered first, so the old entry can be deleted and a fresh one
                // written under the same name.
                entry.Delete();
                var newentry = archive.CreateEntry(entry.FullName);
                using (var w = new StreamWriter(newentry.Open()))
                {
                    foreach (var s in l)
                        w.WriteLine(s);
                }
            }
            MessageBox.Show(string.Format(Strings.ResultMessage, count.ToString()), Strings.ResultTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        void link(object send, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://github.com/ValreNix/FisListConverter/releases") { UseShellExecute = true });
        }

        private void openfile(object sender, MouseButtonEventArgs e)
        {
            var d = new OpenFileDialog
            {
                Filter = "FisList Document Container|*.xlsx;*.ods|All Files|*.*"
            };
            if(d.ShowDialog()==true)
            {
                UpdateFile(d.FileName);
            }
        }
    }
}
