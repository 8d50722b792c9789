using System.Windows.Controls;

namespace it.swing.indico.client.View {
	/// <summary>
	/// Logica di interazione per UCInput.xaml
	/// </summary>
	public partial class UCInput : UserControl {
		public UCInput() {
			// Loads the XAML markup; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
