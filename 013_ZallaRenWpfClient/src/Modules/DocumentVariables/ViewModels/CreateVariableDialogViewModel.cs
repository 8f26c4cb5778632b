using System;
using System.Linq;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// Where the create-variable dialog was last shown.
	/// </summary>
	public sealed class CreateVariableDialogState : WindowPositionConfiguration
	{
	}

	/// <summary>
	/// The dialog that names a new document variable (or renames one being edited) before it is
	/// added: the name must be a valid variable name that no other variable of the document has.
	/// </summary>
	public sealed class CreateVariableDialogViewModel : WindowViewModelBase<CreateVariableDialog, CreateVariableDialogState>
	{
		private readonly string[] m_otherNames;

		public CreateVariableDialogViewModel(CreateVariableDialog view, DocumentVariable variable, string[] existingNames, VariableDialogMode mode, IShowHelpTopic showHelp)
			: base(view, "CreateVariableDialogViewModel", showHelp, WellKnownHelpTopics.EditVariableDialog)
		{
			Variable = variable ?? throw new ArgumentNullException(nameof(variable));
			Mode = mode;
			// A variable being edited keeps its own name, so only the other names are taken.
			m_otherNames = mode == VariableDialogMode.Edit
				? existingNames.Where(n => !string.Equals(n, variable.Name, StringComparison.OrdinalIgnoreCase)).ToArray()
				: existingNames;

			OkCommand = new DelegateCommand(() => View.Close(true), () => string.IsNullOrEmpty(Variable[nameof(DocumentVariable.Name)]));
			CancelCommand = new DelegateCommand(() => View.Close(false));
			Variable.PropertyChanged += (_, e) =>
			{
				if (e.PropertyName == nameof(DocumentVariable.Name))
				{
					CheckNameIsFree();
					((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
				}
			};
			CheckNameIsFree();
			view.DataContext = this;
		}

		public DocumentVariable Variable { get; }

		public VariableDialogMode Mode { get; }

		public string Title => Mode == VariableDialogMode.Create ? "Create new variable" : "Edit variable";

		public ICommand OkCommand { get; }

		public ICommand CancelCommand { get; }

		private void CheckNameIsFree()
		{
			Variable.RefreshError(m_otherNames.Contains(Variable.Name, StringComparer.OrdinalIgnoreCase)
				? "A variable named '" + Variable.Name + "' already exists."
				: string.Empty);
		}
	}
}
