using MahApps.Metro.Controls;

namespace it.swing.indico.client.View
{
    /// <summary>
    /// Logica di interazione per BrowserCloudFile.xaml
    /// </summary>
    public partial class BrowserCloudFile : MetroWindow
    {
        public BrowserCloudFile()
        {
            // Loads the XAML markup; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
