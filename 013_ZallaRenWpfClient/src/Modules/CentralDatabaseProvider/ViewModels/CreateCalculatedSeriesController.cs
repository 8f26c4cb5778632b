using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.CommonDialogs;

namespace ZallaRen.WpfClient.Modules.CentralDatabaseProvider.ViewModels
{
	/// <summary>
	/// Adds a calculated series of the document to My calculated series, or edits it, in a small
	/// code-built dialog: its name (a valid primary name), description, region, category, class,
	/// unit, currency and comment, as the document stores them with the series when it is saved.
	/// An empty description, region, unit or currency starts from the channel's description and the
	/// calculated series. OK publishes the series.
	/// </summary>
	public sealed class CreateCalculatedSeriesController : ICreateCalculatedSeriesController
	{
		private readonly IModalDialogHost m_dialogHost;

		public CreateCalculatedSeriesController(IModalDialogHost dialogHost)
		{
			m_dialogHost = dialogHost;
		}

		public bool? ShowDialog(MyCalculatedSeriesChannelProperties channelProperties, Series series, string description)
		{
			string Start(string value, string attribute) =>
				string.IsNullOrEmpty(value) ? series?.MetaAttributes.GetFirstValue<string>(attribute) ?? string.Empty : value;

			var grid = new Grid { Margin = new Thickness(8) };
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { MinWidth = 300 });
			TextBox Field(string label, string value, bool multiLine = false)
			{
				var row = grid.RowDefinitions.Count;
				grid.RowDefinitions.Add(new RowDefinition());
				var text = new TextBlock { Text = label, Margin = new Thickness(0, 4, 8, 4), VerticalAlignment = VerticalAlignment.Center };
				var box = new TextBox { Text = value, Margin = new Thickness(0, 4, 0, 4), AcceptsReturn = multiLine, MinHeight = multiLine ? 60 : 0, TextWrapping = multiLine ? TextWrapping.Wrap : TextWrapping.NoWrap };
				Grid.SetRow(text, row);
				Grid.SetRow(box, row);
				Grid.SetColumn(box, 1);
				grid.Children.Add(text);
				grid.Children.Add(box);
				return box;
			}

			var name = Field("Name:", channelProperties.ChannelName);
			var seriesDescription = Field("Description:", string.IsNullOrEmpty(channelProperties.SeriesDescription) ? description : channelProperties.SeriesDescription);
			var region = Field("Region:", Start(channelProperties.Region, "Region"));
			var category = Field("Category:", channelProperties.Category);
			var seriesClass = Field("Class:", channelProperties.Class);
			var unit = Field("Unit:", Start(channelProperties.Unit, "Unit"));
			var currency = Field("Currency:", Start(channelProperties.Currency, "Currency"));
			var comment = Field("Comment:", channelProperties.Comment, multiLine: true);

			var error = new TextBlock { Foreground = Brushes.Red, Margin = new Thickness(8, 0, 8, 0) };
			var buttons = CommonDialogController.Buttons(out var ok);
			var panel = new StackPanel();
			panel.Children.Add(grid);
			panel.Children.Add(error);
			panel.Children.Add(buttons);

			var dialog = new Dialog { Title = channelProperties.EditText + " calculated series", Content = panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize };
			ok.Click += (sender, args) =>
			{
				var message = PrimaryNameValidator.IsPrimaryNameValid(name.Text.Trim()).ErrorMessage;
				error.Text = message ?? string.Empty;
				if (message == null)
					dialog.DialogResult = true;
			};

			var result = m_dialogHost.ShowDialog(dialog);
			if (result != true)
				return result;

			channelProperties.ChannelName = name.Text.Trim();
			channelProperties.SeriesDescription = seriesDescription.Text;
			channelProperties.Region = region.Text;
			channelProperties.Category = category.Text;
			channelProperties.Class = seriesClass.Text;
			channelProperties.Unit = unit.Text;
			channelProperties.Currency = currency.Text;
			channelProperties.Comment = comment.Text;
			channelProperties.IsPublished = true;
			return true;
		}
	}
}
