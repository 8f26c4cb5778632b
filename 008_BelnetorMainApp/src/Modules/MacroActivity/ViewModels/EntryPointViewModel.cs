/*
 * Shows one macro entry point as a checkable row. Its Include flag reads and writes the owner
 * document's EntryPoints set. Setting the flag rebuilds that set, swaps it in whole and raises a
 * change notification. It then asks the owner to refresh its snapshot and revalidate entry points.
 */
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels;

public class EntryPointViewModel : PropertyChangedBase
{
    public bool Include
    {
        get => m_owner.MacroDocument.MacroDataModel.EntryPoints.Contains(EntryPoint);
        set
        {
            // Returning early on an unchanged value skips replacing the set and the snapshot and
            // validation calls.
            if (Include == value)
            {
                return;
            }

            // The rebuilt set keeps only included entries that also appear in the owner's
            // ExistingEntryPoints, so any other stored entry is dropped on a toggle.
            var entryPoints = m_owner.ExistingEntryPoints
                .Select(e => e.EntryPoint)
                .Where(e => m_owner.MacroDocument.MacroDataModel.EntryPoints.Contains(e))
                .ToHashSet();

            if (value)
            {
                _ = entryPoints.Add(EntryPoint);
            }
            else
            {
                _ = entryPoints.Remove(EntryPoint);
            }

            m_owner.MacroDocument.MacroDataModel.EntryPoints = entryPoints.AsReadOnlySet();
            OnPropertyChanged(nameof(Include));

            m_owner.UpdateSnapshot();
            m_owner.ForceEntryPointValidation();
        }
    }

    public string Description { get; }

    public string EntryPoint { get; }

    public EntryPointViewModel(MacroDocumentViewModel owner, string description, string entryPoint)
    {
        Description = description;
        EntryPoint = entryPoint;
        m_owner = owner;
    }

    private readonly MacroDocumentViewModel m_owner;
}
