using System;
using System.ComponentModel;
using Xunit;
using ZallaRen.WpfClient.Controls.SeriesGridControl;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The copy special dialog that the analytics documents' Copy special opens: an analysis is
    /// copied as a data set only where its data may be copied, and linked only to a document's file.
    /// </summary>
    public class CopySpecialDialogTests
    {
        private sealed class View : ICopySpecialView
        {
            public event CancelEventHandler? Closing { add { } remove { } }
            public event EventHandler? Closed { add { } remove { } }
            public bool? DialogResult { get; set; }
            public CopySpecialViewModel Model { get; set; } = null!;
            public void Close(bool result) => DialogResult = result;
        }

        [Fact]
        public void DataThatMayNotBeCopiedIsNotOfferedAndOnlyADocumentsFileIsLinked()
        {
            var view = new View();
            var dialog = new CopySpecialViewModel(view, new DefaultCopySpecialSettings(), null!);

            dialog.Initialize(canLink: true, canCopyData: false);
            Assert.False(dialog.OkCommand.CanExecute(null));

            dialog.Initialize(canLink: false, canCopyData: true);
            dialog.AsLinkedDataSet = true;
            dialog.OkCommand.Execute(null);

            Assert.True(view.DialogResult);
            Assert.True(dialog.Result!.AsDataSet);
            Assert.False(dialog.Result.AsLinkedDataSet);
        }
    }
}
