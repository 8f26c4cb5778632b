using ZallaRen.Common;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.DocumentTemplates;

/// <summary>
/// The templates that the analytics activity opens: the default one (for a series that is opened
/// without a template of its own) and those behind the keyboard shortcuts 1 to 9.
/// </summary>
public sealed class DocumentTemplateSettings : SettingsBase
{
	[Setting("quanovel://quanoveltemplatestore/quanovel/templatestore/Time series information.mbndp")]
	public Mri DefaultTemplate
	{
		get => GetValue<Mri>();
		set => SetValue(value);
	}

	[Setting(UseDefault = false)]
	public Mri ShortCut1 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut2 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut3 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut4 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut5 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut6 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut7 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut8 { get => GetValue<Mri>(); set => SetValue(value); }

	[Setting(UseDefault = false)]
	public Mri ShortCut9 { get => GetValue<Mri>(); set => SetValue(value); }
}
