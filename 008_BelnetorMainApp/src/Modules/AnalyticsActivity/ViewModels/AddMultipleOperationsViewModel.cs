/*
 * Collects a start, stop and positive step from a dialog and turns them into the run of integers
 * they describe. The values can run upward or downward. Changes to Start, Stop and Step are tied
 * to IsValid. IsValid also fills ErrorMessage for the view. Ok closes the view with a true result,
 * so GetValues is read after the dialog is accepted.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed partial class AddMultipleOperationsViewModel : WindowViewModelBase<IDialogView<AddMultipleOperationsViewModel>>
    {
        public AddMultipleOperationsViewModel(IDialogView<AddMultipleOperationsViewModel> view)
            : base(view, nameof(AddMultipleOperationsViewModel))
        {
            DependsPropertyOn(nameof(IsValid), nameof(Start), nameof(Stop), nameof(Step));
            View.Model = this;
        }

        [ObservableProperty]
        int start;

        [ObservableProperty]
        int step = 1;

        [ObservableProperty]
        int stop = -10;

        /// <summary>
        /// Step is always entered as a positive size. The direction comes from comparing Stop with
        /// Start. With the defaults (Start 0, Stop -10, Step 1), the sign flips to -1 and the
        /// values are 0, -1 … -10, eleven in all. Both ends are included only when the step lands
        /// exactly on Stop.
        /// </summary>
        public IEnumerable<int> GetValues()
        {
            if (!IsValid)
                yield break;
            int step = (Stop < Start) ? -Step : Step;
            if (step > 0)
            {
                for (int i = Start; i <= Stop; i += step)
                    yield return i;
            }
            else
            {
                for (int i = Start; i >= Stop; i += step)
                    yield return i;
            }
        }

        [RelayCommand]
        void Ok()
        {
            View.Close(true);
        }

        [ObservableProperty]
        string errorMessage;

        /// <summary>
        /// The getter has a side effect: each read clears and then resets ErrorMessage. When both
        /// checks fail, the later Start/Stop message replaces the Step message, so only one message
        /// is shown.
        /// </summary>
        public bool IsValid
        {
            get
            {
                ErrorMessage = null;
                if (Step < 1)
                    ErrorMessage = "Step must be at least 1";
                if (Start == Stop)
                    ErrorMessage = "Start and stop cannot be equal";
                return ErrorMessage == null;
            }
        }
    }
}
