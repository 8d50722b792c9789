using MahApps.Metro.Controls;

namespace it.swing.indico.client.View
{
    /// <summary>
    /// Logica di interazione per SendFile.xaml
    /// </summary>
    public partial class SendFile : MetroWindow
    {
        public SendFile()
        {
            // Loads the XAML markup; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
