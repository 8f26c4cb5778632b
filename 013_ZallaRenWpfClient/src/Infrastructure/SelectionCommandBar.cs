using System;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// Command bar of a selected element (a title, a note, the copyright) of a presentation; the
	/// view of the bar binds to <see cref="Selection"/>.
	/// </summary>
	public sealed class SelectionCommandBar : ViewModelBase, ICommandBar
	{
		public SelectionCommandBar(Guid identifier, string commandGroup, string description, string elementDescription, object selection)
		{
			Identifier = identifier;
			CommandGroup = commandGroup;
			Description = description;
			ElementDescription = elementDescription;
			Selection = selection;
		}

		public Guid Identifier { get; }

		public string CommandGroup { get; }

		public string Description { get; }

		public string ElementDescription { get; }

		public object Selection { get; }

		public bool IsEnabled => true;
	}
}
