/*
 * Checks a file's metadata against a list of expected attributes and reports the result per
 * attribute. Init needs File and Attributes to be set first. It adds one row to Results for each
 * attribute, marked as not passed, and then starts the asynchronous check without waiting for it.
 * The check fetches metadata for the file path, loads its RDF text as XML, and runs an RDF checker
 * and a basic checker. It then copies each verdict onto the row with the same name and sets
 * IsSuccess and IsCompleted. CompletedCommand becomes usable only after IsCompleted is set, and it
 * closes the view with a positive dialog result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using it.gui.Commands;
using it.gui.ViewModel;

using System.Json;
using System.Xml;
using libModel;
using libCheck;
using libIndigoAPI;
using it.swing.indico.client.Model;

namespace it.swing.indico.client.ViewModel {
	public class ViewModelSendFile : BaseViewModel {
		#region Fields
		private Command _command;
		private Boolean isCompleted;
		private Boolean isSuccess;
		private FileInfo file;
		private ObservableCollection<String> message;
		private ObservableCollection<ResultInfo> results;
		private ObservableCollection<Attribute_file> attributes;
		#endregion
		#region Properties
		/// <summary>
		/// These setters raise no change notification, so bindings see new values only through the
		/// NotifyProperty call at the end of the check.
		/// </summary>
		public Boolean IsCompleted { get { return this.isCompleted; } set { this.isCompleted = value; } }
		public Boolean IsSuccess { get { return this.isSuccess; } set { this.isSuccess = value; } }
		public FileInfo File { get { return this.file; } set { this.file = value; } }
		public ObservableCollection<String> Message { get { return this.message; } set { this.message = value; } }
		public ObservableCollection<ResultInfo> Results { get { return this.results; } set { this.results = value; } }
		public ObservableCollection<Attribute_file> Attributes { get { return this.attributes; } set { this.attributes = value; } }
		#endregion
		#region Constructor
		public ViewModelSendFile() : base() {
			this._command = new Command(this);

			this.IsCompleted = false;

			this.Message = new ObservableCollection<String>();

			this.Results = new ObservableCollection<ResultInfo>();
		}
		public void Init() {
			// Attributes is not created by the constructor, so it must be assigned before Init.
			// Rows start as not passed, so an attribute that no checker reports stays failed.
			foreach (Attribute_file attr in this.Attributes) {
				this.Results.Add(new ResultInfo() { Name = attr.Name, Value = attr.Value, IsPassed = false });
			}

			// This call is async void, so Init returns before the checks finish. The end of the
			// check is signalled only by IsCompleted and the property notification.
			this.FunctionThreadSending();
		}
		#endregion
		#region Function and Procedure
		private async void FunctionThreadSending() {
			JsonValue md_json = null;
			String md_rdf = "<NoData/>";

			//MetaData
			MetadataAPI api = new MetadataAPI();
			String resultMd = await api.getMetadata(this.File.FullPath);

			// A null response becomes an empty object. Then md_rdf stays "<NoData/>" and the basic
			// checker receives an empty JsonObject.
			JsonValue resMD = JsonValue.Parse(resultMd ?? "{}");
			// Without RDF text, or without a metadata entry, "<NoData/>" still gives LoadXml a
			// well-formed root element.
			if (resMD.ContainsKey("metadata")) {
				if (resMD["metadata"].ContainsKey("onedata_rdf"))
					md_rdf = (String)resMD["metadata"]["onedata_rdf"];
				else
					md_rdf = "<NoData/>";
			}

			if (resMD.ContainsKey("metadata")) {
				if (resMD["metadata"].ContainsKey("onedata_json")) {
					md_json = resMD["metadata"]["onedata_json"];
				}
			}


			XmlDocument rdf = new XmlDocument();
			// LoadXml throws an XmlException if the onedata_rdf text is not well-formed XML.
			rdf.LoadXml(md_rdf);

			Checker_MOIST_RDF checker = new Checker_MOIST_RDF(rdf);
			// Both checker tasks are started before either is awaited, so they can run at the same
			// time.
			Task<ICollection<ResultChecker>> rdfChecker = checker.ElaborateRDF(this.Attributes);
			Task<ICollection<ResultChecker>> basicChecker = checker.ElaborateBASIC(this.Attributes, resMD.ContainsKey("metadata") ? resMD["metadata"] : new JsonObject());

			//RDF
			await rdfChecker;
			//BASIC
			await basicChecker;

			ICollection<ResultChecker> resRdf = rdfChecker.Result;
			ICollection<ResultChecker> resBasic = basicChecker.Result;

			// Only the first row with a matching name is updated, and results with no matching row
			// are ignored. The basic results are applied second, so they overwrite an RDF verdict
			// for the same name.
			foreach (ResultChecker item in resRdf)                             
			{
				//find
				ResultInfo find = this.Results.Where(i => i.Name == item.Metadata.Name)
				                                .FirstOrDefault();

				if (find != null) {
					find.IsPassed = item.Result;
					find.ExpectedValue = item.Metadata.ExpectedValue;
					// Removing the row and adding it back moves it to the end. For example, with
					// rows A, B, C, updating B gives A, C, B.
					this.Results.Remove(find);
					this.Results.Add(find);
				}
			}
			foreach (ResultChecker item in resBasic)                             
			{
				//find
				ResultInfo find = this.Results.Where(i => i.Name == item.Metadata.Name)
				                                .FirstOrDefault();

				if (find != null) {
					find.IsPassed = item.Result;
					find.ExpectedValue = item.Metadata.ExpectedValue;
					this.Results.Remove(find);
					this.Results.Add(find);
				}
			}

			// IsSuccess ends up true only if every row passed, and it stays true when Results is
			// empty. For example, rows with true, false, true give false.
			this.IsSuccess = true;
			foreach (ResultInfo info in this.Results) {
				this.IsSuccess &= info.IsPassed;
			}

			this.IsCompleted = true;
			// This is a single notification, sent after IsCompleted and IsSuccess are both set.
			NotifyProperty("");
		}
		#endregion
		#region Commands
		public ICommand CompletedCommand { get { return this._command.Completed; } }
		#endregion

		#region Class
		/// <summary>
		/// Holds the command objects for the view model and reads its state through the
		/// back-reference.
		/// </summary>
		private class Command {
			#region Properties
			private ViewModelSendFile _viewModel;
			public ViewModelSendFile ViewModel { get { return this._viewModel; } set { this._viewModel = value; } }
			#endregion
			#region Commands
			public ICommand Completed { get; private set; }
			#endregion

			public Command(ViewModelSendFile viewModel) {
				this.ViewModel = viewModel;

				this.Completed = new DelegateCommand(ExecuteCompletedCommand, CanCompletedCommand);
			}
			#region Delegate
			public Boolean CanCompletedCommand(Object parameter) {
				return this.ViewModel.IsCompleted;
			}
			public void ExecuteCompletedCommand(Object parameter) {
				// Sets DialogResult so that the caller of ShowDialog sees success, then closes the
				// view inherited from BaseViewModel.
				this.ViewModel.View.DialogResult = true;
				this.ViewModel.View.Close();
			}
			#endregion
		}
		#endregion
	}
}
