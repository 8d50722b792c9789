/*
 * The main window's view model holds the cloud file chosen for checking and an editable list of
 * attributes, and exposes three commands that a private helper class builds around this instance.
 * Browse opens the cloud browser as a dialog owned by View and, only when it closes with true,
 * takes its File and raises the change. That notification also makes the commands ask CanExecute
 * again, which is how Check becomes enabled. Add appends a blank attribute row. Check opens the
 * SendFile dialog with the current file and the Attributes collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

using it.gui.Commands;
using it.gui.ViewModel;

using it.swing.indico.client.Model;
using it.swing.indico.client.View;

namespace it.swing.indico.client.ViewModel {
	/// <summary>
	/// View model of the main window: the cloud file to check and the attributes to check it against.
	/// </summary>
	public class MainViewModel : BaseViewModel {
		#region Fields
		private Command _command;
		private FileInfo file;
		private ObservableCollection<Attribute_file> attributes;
		#endregion
		#region Properties
		/// <summary>
		/// The setter raises no PropertyChanged, so whoever changes File must call
		/// NotifyProperty("File") afterwards, as Browse does.
		/// </summary>
		public FileInfo File { get { return this.file; } set { this.file = value; } }
		public ObservableCollection<Attribute_file> Attributes { get { return this.attributes; } set { this.attributes = value; } }
		#endregion
		#region Constructor
		public MainViewModel() : base() {
			// The helper keeps a reference back to this view model, and its delegates read File,
			// Attributes and View from it each time a command runs.
			this._command = new Command(this);

			this.Attributes = new ObservableCollection<Attribute_file>();
		}
		#endregion
		#region Commands
		public ICommand BrowseCommand { get { return this._command.Browse; } }
		public ICommand AddCommand { get { return this._command.Add; } }
		/// <summary>
		/// Enabled only while File is not null, so it stays disabled until a file has been chosen
		/// in the browser.
		/// </summary>
		public ICommand CheckCommand { get { return this._command.Check; } }
		#endregion

		#region Class
		private class Command {
			#region Properties
			private MainViewModel _viewModel;
			public MainViewModel ViewModel { get { return this._viewModel; } set { this._viewModel = value; } }
			#endregion
			#region Commands
			public ICommand Browse { get; private set; }
			public ICommand Add { get; private set; }
			public ICommand Check { get; private set; }
			#endregion

			public Command(MainViewModel viewModel) {
				this.ViewModel = viewModel;

				this.Browse = new DelegateCommand(ExecuteBrowseCommand, CanAlwaysCommand);
				this.Add = new DelegateCommand(ExecuteAddCommand, CanAlwaysCommand);
				this.Check = new DelegateCommand(ExecuteCheckCommand, CanCheckCommand);
			}
			#region Delegate
			public Boolean CanAlwaysCommand(Object parameter) {
				return true;
			}
			/// <summary>
			/// Opens the cloud browser; the file chosen there becomes the file to check.
			/// </summary>
			public void ExecuteBrowseCommand(Object parameter) {
				ViewModelBrowserCloudFile viewModel = new ViewModelBrowserCloudFile();
				BrowserCloudFile window = new BrowserCloudFile() { Owner = this.ViewModel.View, DataContext = viewModel };
				viewModel.View = window;
				viewModel.Init();

				// ShowDialog returns a nullable bool, so cancelling or closing the window (false
				// or null) leaves File as it was.
				if (window.ShowDialog() == true) {
					this.ViewModel.File = viewModel.File;
					// NotifyProperty also calls InvalidateRequerySuggested, and that is what
					// re-evaluates CanCheckCommand once File is set.
					this.ViewModel.NotifyProperty("File");
				}
			}
			public void ExecuteAddCommand(Object parameter) {
				// The row starts with empty Name and Value and is flagged IsNew, for the user to
				// fill in the grid.
				this.ViewModel.Attributes.Add(new Attribute_file() { Name = String.Empty, Value = String.Empty, IsNew = true });
			}
			public Boolean CanCheckCommand(Object parameter) {
				return this.ViewModel.File != null;
			}
			/// <summary>
			/// Checks the file against the attributes in the SendFile dialog.
			/// </summary>
			public void ExecuteCheckCommand(Object parameter) {
				ViewModelSendFile viewModel = new ViewModelSendFile() { File = this.ViewModel.File, Attributes = this.ViewModel.Attributes };
				SendFile window = new SendFile() { Owner = this.ViewModel.View, DataContext = viewModel };
				viewModel.View = window;
				viewModel.Init();

				// The dialog result is ignored, and nothing on this view model changes after the
				// dialog closes.
				window.ShowDialog();
			}
			#endregion
		}
		#endregion
	}
}
