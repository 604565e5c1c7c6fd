/*
 * Keeps only the command-line arguments that name existing files, for the main window to process.
 */
using System.IO;
using System.Linq;
using System.Windows;

namespace FisListConverter
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        internal string[] InputFiles;
        protected override void OnStartup(StartupEventArgs e)
        {
            // The array is empty, not null, when no argument names an existing file.
            InputFiles=e.Args.Where(File.Exists).ToArray();
            base.OnStartup(e);
        }
    }
}
