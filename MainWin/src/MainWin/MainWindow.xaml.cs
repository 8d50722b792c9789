/*
 * Metro-styled main window that loads its XAML, then binds a new MainViewModel holding a reference
 * back to this window.
 */
using MahApps.Metro.Controls;
using it.swing.indico.client.ViewModel;

namespace MainWin
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            this.DataContext = new MainViewModel() { View = this };
        }
    }
}
