// Stands in for the MahApps.Metro package, which is not to be had here: a plain WPF Window
// under the name and namespace that the program's windows derive from.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
