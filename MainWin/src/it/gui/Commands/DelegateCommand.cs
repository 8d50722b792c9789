using System;
using System.Windows.Input;

namespace it.gui.Commands {
	/// <summary>
	/// A command made from an execute and a can-execute delegate; WPF asks CanExecute again
	/// whenever CommandManager suggests a requery.
	/// </summary>
	public class DelegateCommand : ICommand {
		#region Fields
		private readonly Action<Object> execute;
		private readonly Func<Object, Boolean> canExecute;
		#endregion
		#region Constructor
		public DelegateCommand(Action<Object> execute, Func<Object, Boolean> canExecute) {
			this.execute = execute;
			this.canExecute = canExecute;
		}
		#endregion
		#region ICommand
		public event EventHandler CanExecuteChanged {
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
		public Boolean CanExecute(Object parameter) {
			return this.canExecute(parameter);
		}
		public void Execute(Object parameter) {
			this.execute(parameter);
		}
		#endregion
	}
}
