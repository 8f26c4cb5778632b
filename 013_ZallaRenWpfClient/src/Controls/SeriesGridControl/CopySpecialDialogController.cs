using System;
using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Controls.SeriesGridControl;

/// <summary>
/// Shows the copy-special dialog, a new one each time; null when it is cancelled. Data marked
/// as not to be copied (talrotro) or only to be displayed is not offered as a data set.
/// </summary>
public sealed class CopySpecialDialogController : ICopySpecialController
{
	private readonly IResolver m_resolver;
	private readonly IModalDialogHost m_dialogHost;

	public CopySpecialDialogController(IResolver resolver, IModalDialogHost dialogHost)
	{
		m_resolver = resolver;
		m_dialogHost = dialogHost;
	}

	public CopySpecialInstruction? Show(DateTime fromDate, DateTime toDate, ICollection<MetaAttributeCollection> meta, Mri documentPath, bool talrotroData)
		=> Show(documentPath, talrotroData);

	public CopySpecialInstruction? Show(ICollection<MetaAttributeCollection> meta, Mri documentPath, bool talrotroData)
		=> Show(documentPath, talrotroData);

	public CopySpecialInstruction? ShowOrdinal(ICollection<MetaAttributeCollection> meta, Mri documentPath, bool talrotroData)
		=> Show(documentPath, talrotroData);

	public CopySpecialInstruction? Show(Mri documentPath, bool talrotroData, bool containsDisplayOnlyData = false)
	{
		var dialog = m_resolver.Resolve<CopySpecialViewModel>();
		dialog.Initialize(documentPath != null, !talrotroData && !containsDisplayOnlyData);
		// No window position is stored for this dialog, so it is shown where it places itself.
		return m_dialogHost.ShowDialog((Window)(object)dialog.View) == true ? dialog.Result : null;
	}
}
