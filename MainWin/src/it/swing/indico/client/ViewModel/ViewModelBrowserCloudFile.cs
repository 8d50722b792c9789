using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

using it.gui.Commands;
using it.gui.ViewModel;

using System.Json;
using libIndigoAPI;
using it.swing.indico.client.Model;

namespace it.swing.indico.client.ViewModel {
	/// <summary>
	/// View model of the cloud browser: lists a cloud folder, starting at the root, and closes on
	/// the file chosen.
	/// </summary>
	public class ViewModelBrowserCloudFile : BaseViewModel {
		#region Fields
		private Command _command;
		private FileInfo file;
		private ObservableCollection<FileInfo> files;
		#endregion
		#region Properties
		/// <summary>
		/// The entry selected in the list; once the dialog closes with true, the file chosen.
		/// </summary>
		public FileInfo File { get { return this.file; } set { this.file = value; } }
		public ObservableCollection<FileInfo> Files { get { return this.files; } set { this.files = value; } }
		#endregion
		#region Constructor
		public ViewModelBrowserCloudFile() : base() {
			this._command = new Command(this);

			this.Files = new ObservableCollection<FileInfo>();
		}
		public void Init() {
			this.FunctionOpen(new FileInfo() { FullPath = String.Empty, IsDirectory = true });
		}
		#endregion
		#region Function and Procedure
		/// <summary>
		/// Lists the entry: a folder's entries replace the list, while an entry whose listing holds
		/// only itself is a file, and is chosen.
		/// </summary>
		private async void FunctionOpen(FileInfo entry) {
			FileAPI api = new FileAPI();
			String result = await api.getFileInfo(entry.FullPath);
			if (result == null)
				return;

			JsonValue listing = JsonValue.Parse(result);
			entry.IsDirectory = !(listing.Count == 1 && (String)listing[0]["path"] == entry.FullPath);

			if (entry.IsDirectory) {
				this.Files.Clear();
				foreach (JsonValue item in listing) {
					String path = (String)item["path"];
					this.Files.Add(new FileInfo() { FullPath = path, Name = path.Substring(path.LastIndexOf('/') + 1) });
				}
			}
			else {
				this.File = entry;
				this.View.DialogResult = true;
				this.View.Close();
			}
		}
		#endregion
		#region Commands
		public ICommand OpenCommand { get { return this._command.Open; } }
		#endregion

		#region Class
		private class Command {
			#region Properties
			private ViewModelBrowserCloudFile _viewModel;
			public ViewModelBrowserCloudFile ViewModel { get { return this._viewModel; } set { this._viewModel = value; } }
			#endregion
			#region Commands
			public ICommand Open { get; private set; }
			#endregion

			public Command(ViewModelBrowserCloudFile viewModel) {
				this.ViewModel = viewModel;

				this.Open = new DelegateCommand(ExecuteOpenCommand, CanOpenCommand);
			}
			#region Delegate
			public Boolean CanOpenCommand(Object parameter) {
				return this.ViewModel.File != null;
			}
			public void ExecuteOpenCommand(Object parameter) {
				this.ViewModel.FunctionOpen(this.ViewModel.File);
			}
			#endregion
		}
		#endregion
	}
}
