/*
 * Drives TryCatchFile through a recording IErrorSink, using a real temporary file and directly
 * thrown exceptions. The sink records each exception passed to the two user-error overloads that
 * take one. Every other report method throws NotSupportedException, so a fault reported through
 * any other channel fails the test. TryCatchFile is asserted to return true only when its action
 * completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Core
{
    /// <summary>
    /// How a document's open and save report file faults: a locked file is a sharing violation
    /// (FileOnDisk), and TryCatchFile reports what the user can mend, keeps a cancellation quiet
    /// and lets any other fault through.
    /// </summary>
    public class FileErrorTests
    {
        [Fact]
        public void OpeningAFileThatIsHeldOpenExclusivelyIsASharingViolationThatIsReportedToTheUser()
        {
            // GetTempFileName creates an empty file, so both opens act on an existing path. The
            // finally block deletes it even when an assertion fails.
            var path = Path.GetTempFileName();
            try
            {
                var files = new FileOnDisk();
                var sink = new RecordingErrorSink();
                // The outer handle stays open across the inner attempt, so the second open meets a
                // file that is already in use.
                using (files.Open(path, false, false))
                {
                    // The fault is caught and reported, so TryCatchFile returns false instead of
                    // throwing.
                    Assert.False(sink.TryCatchFile(() => files.Open(path, true, false).Dispose()));
                }

                // Exactly one user error is recorded, and it is a SharingIOException.
                Assert.IsType<SharingIOException>(Assert.Single(sink.UserErrors));
                // Once the outer handle is disposed, the same open succeeds and TryCatchFile
                // returns true.
                Assert.True(sink.TryCatchFile(() => files.Open(path, true, false).Dispose()));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ACancellationIsNotReportedAndAnyOtherFaultIsNotCaught()
        {
            var sink = new RecordingErrorSink();
            // The source is cancelled before the call, so ThrowIfCancellationRequested throws at
            // once.
            var cts = new CancellationTokenSource();
            cts.Cancel();

            // When the cancellation comes from the source passed in, TryCatchFile returns false
            // and reports nothing.
            Assert.False(sink.TryCatchFile(() => cts.Token.ThrowIfCancellationRequested(), cts));
            Assert.Empty(sink.UserErrors);
            // Without a source, the same exception type is rethrown rather than swallowed.
            Assert.Throws<OperationCanceledException>(() => sink.TryCatchFile(() => throw new OperationCanceledException()));
            // Faults outside the file and cancellation cases, such as InvalidOperationException,
            // propagate unchanged.
            Assert.Throws<InvalidOperationException>(() => sink.TryCatchFile(() => throw new InvalidOperationException()));
        }

        /// <summary>
        /// Only the overloads that take an exception record it. The format-only user error and
        /// every other level throw, so any other kind of report breaks the test.
        /// </summary>
        private sealed class RecordingErrorSink : IErrorSink
        {
            public List<Exception> UserErrors { get; } = new();

            public void ReportUserError(Exception exception) => UserErrors.Add(exception);
            public void ReportUserError(string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportUserError(Exception exception, string format, params object[] arguments) => UserErrors.Add(exception);
            public void ReportError(Exception exception) => throw new NotSupportedException();
            public void ReportError(string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportError(Exception exception, string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportWarning(Exception exception) => throw new NotSupportedException();
            public void ReportWarning(string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportWarning(Exception exception, string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportInfo(Exception exception) => throw new NotSupportedException();
            public void ReportInfo(string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportInfo(Exception exception, string format, params object[] arguments) => throw new NotSupportedException();
        }
    }
}
