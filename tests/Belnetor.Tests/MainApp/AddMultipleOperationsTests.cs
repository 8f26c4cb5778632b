using System;
using System.ComponentModel;
using System.Linq;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Xunit;
using ZallaRen.WpfClient;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The "add multiple operations" dialog of the scalar analysis: the offsets it adds run from
    /// Start to Stop by Step in the direction of Stop, and an invalid range adds none.
    /// </summary>
    public class AddMultipleOperationsTests
    {
        private sealed class Dialog : IDialogView<AddMultipleOperationsViewModel>
        {
            public event CancelEventHandler Closing { add { } remove { } }
            public event EventHandler Closed { add { } remove { } }
            public bool? DialogResult { get; set; }
            public void Close(bool result) => DialogResult = result;
            public AddMultipleOperationsViewModel Model { get; set; }
        }

        [Fact]
        public void OffsetsRunFromStartToStopInTheDirectionOfStop()
        {
            var model = new AddMultipleOperationsViewModel(new Dialog());

            Assert.Equal(Enumerable.Range(0, 11).Select(i => -i), model.GetValues());

            model.Start = 2;
            model.Stop = 9;
            model.Step = 3;
            Assert.Equal(new[] { 2, 5, 8 }, model.GetValues());
        }

        [Fact]
        public void EqualBoundsOrAStepBelowOneAddNothingAndSayWhy()
        {
            var model = new AddMultipleOperationsViewModel(new Dialog()) { Start = 4, Stop = 4 };

            Assert.Empty(model.GetValues());
            Assert.Equal("Start and stop cannot be equal", model.ErrorMessage);

            model.Stop = 8;
            model.Step = 0;
            Assert.Empty(model.GetValues());
            Assert.Equal("Step must be at least 1", model.ErrorMessage);
        }
    }
}
