using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using System.ComponentModel;

namespace Belnetor.MainApp.Documents.Scalar2
{
    /// <summary>
    /// Adds derived label state on top of the inherited label: the shown label falls back to the
    /// default, and being pinned means an explicit label is stored.
    /// </summary>
    public sealed class Scalar2LabelViewProperties : Scalar2Label
    {
        public string ActualLabel
        {
            get => Label ?? DefaultLabel;
            set => Label = value;
        }

        public bool IsPinned
        {
            get => Label != null;
            // Pinning copies the current default into Label, so later default changes no longer
            // reach ActualLabel; unpinning sets Label to null and the default shows again.
            set => Label = value ? DefaultLabel : null;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Both derived properties read Label and DefaultLabel, so a change to either re-raises
            // both; other property names only go through the base handler.
            switch (e.PropertyName)
            {
                case nameof(Label):
                case nameof(DefaultLabel):
                    OnPropertyChanged(nameof(ActualLabel));
                    OnPropertyChanged(nameof(IsPinned));
                    break;
            }
        }
    }
}
