using it.gui.ViewModel;

namespace it.swing.indico.client.ViewModel {
	/// <summary>
	/// View model of the main window.
	/// </summary>
	public class MainViewModel : BaseViewModel {
	}
}
