using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace it.gui.ViewModel {
	/// <summary>
	/// Base of the view models: View is the window that shows the view model.
	/// </summary>
	public abstract class BaseViewModel : INotifyPropertyChanged {
		#region Fields
		private Window view;
		#endregion
		#region Properties
		public Window View { get { return this.view; } set { this.view = value; } }
		#endregion
		#region Events
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
		#region Function and Procedure
		/// <summary>
		/// Raises PropertyChanged for the name ("" refreshes every binding) and has the commands
		/// ask CanExecute again.
		/// </summary>
		public void NotifyProperty(String propertyName) {
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
			CommandManager.InvalidateRequerySuggested();
		}
		#endregion
	}
}
