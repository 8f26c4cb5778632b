/*
 * Wraps one CrossSectionOperation for binding. Some properties read and write through to the
 * operation; others are derived from it. The constructor subscribes to the operation's
 * PropertyChanged and re-raises its changes under the view's property names. A function change
 * refreshes the function, the info text and the effective custom name. The subscription keeps this
 * view model reachable from the operation for as long as the operation lives.
 */
using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public class CrossSectionOperationViewModel : ViewModelBase, ICrossSectionOperationViewModel
    {
        public CrossSectionOperationViewModel(CrossSectionOperation baseOperation)
        {
            // A null operation is rejected here, so every member can dereference BaseOperation.
            BaseOperation = baseOperation ?? throw new ArgumentNullException(nameof(baseOperation));
            
            BaseOperation.PropertyChanged += (sender, args) =>
            {
                switch (args.PropertyName)
                {
                    case nameof(CrossSectionOperation.Function):
                        OnPropertyChanged(nameof(CrossSectionFunction));
                        OnPropertyChanged(nameof(FunctionInfoText));
                        OnPropertyChanged(nameof(CustomName));
                        break;
                    // Length and Parameter affect only the info text at this level; the derived
                    // view model's setters raise their own notifications.
                    case nameof(CrossSectionOperation.Length):
                    case nameof(CrossSectionOperation.Parameter):
                        OnPropertyChanged(nameof(FunctionInfoText));
                        break;
                    // Any other name is forwarded unchanged, for example a ChannelId change on the
                    // operation raises ChannelId here.
                    default:
                        OnPropertyChanged(args.PropertyName);
                        break;
                }
            };
        }

        /// <summary>
        /// Virtual so that operations with a parameter can append their operand to the description.
        /// </summary>
        public virtual string FunctionInfoText => FunctionDescription;

        public CrossSectionOperation BaseOperation { get; }

        public string CustomName
        {
            get { 
                // Falls back to the function description when no custom name is set, whether the
                // name is null or empty.
                if (string.IsNullOrEmpty(BaseOperation.CustomName))
                {
                    return FunctionDescription;
                }
                else
                {
                    return BaseOperation.CustomName;
                }
            }
            set {
                // Compares against the effective name. When no custom name exists, assigning the
                // current function description therefore stores nothing and raises nothing.
                if (value != CustomName)
                {
                    BaseOperation.CustomName = value;
                    OnPropertyChanged(nameof(CustomName));
                    OnPropertyChanged(nameof(FunctionInfoText));
                }
            } 
        }

        public string FunctionDescription => BaseOperation.FunctionDescription;

        public string ChannelId
        {
            get { return BaseOperation.ChannelId; }
            set
            {
                BaseOperation.ChannelId = value;
                OnPropertyChanged(nameof(ChannelId));
            }
        }

        public CrossSectionFunction CrossSectionFunction
        {
            get { return BaseOperation.Function; }
            set
            {
                BaseOperation.Function = value;
                OnPropertyChanged(nameof(CrossSectionFunction));
            }
        }

    }
}
