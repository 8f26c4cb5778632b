/*
 * Declares shared contracts for formula evaluation, file storage, logging and numerical code;
 * these namespaces hold only interfaces and enums, with no behaviour. The evaluation context
 * bundles a calendar, a clock, cancellation checks and a concurrent cache of function results. The
 * storage, logging and matrix interfaces define what implementers must supply. Logging settings
 * appear twice: a read-only configuration view and a writable settings view with matching property
 * names.
 */
namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IFunctionEvaluationContext
    {
        ZallaRen.Common.Entities.SeriesCalendar Calendar { get; }
        ZallaRen.Common.IClock Clock { get; }
        /// <summary>
        /// Two ways to observe cancellation: this method suits code that may stop by throwing, and
        /// CancellationPending suits code that polls and unwinds itself.
        /// </summary>
        void ThrowIfCancellationRequested();
        bool CancellationPending { get; }
        /// <summary>
        /// As a ConcurrentDictionary, the cache can be shared by parallel evaluations; GetOrAdd
        /// with a factory may run the factory more than once for the same key when calls race, so
        /// cached computations must tolerate repeats.
        /// </summary>
        System.Collections.Concurrent.ConcurrentDictionary<FunctionResultKey, object> CallCache { get; }
    }
}

namespace ZallaRen.FileStorage.Local
{
    public interface IStorageLocationConfiguration
    {
        StorageGroup Group { get; }
        string HostName { get; }
        /// <summary>
        /// The only settable member here; IsDirectoryLocationDefault and
        /// ResetDirectoryLocationToDefault let callers see and undo a custom location.
        /// </summary>
        string DirectoryLocation { get; set; }
        bool IsDirectoryLocationDefault { get; }
        void ResetDirectoryLocationToDefault();
        System.Collections.Generic.IDictionary<string, string> LocalPaths { get; }
        System.Collections.Generic.IDictionary<string, bool> ReadOnlyPaths { get; }
    }
}

namespace ZallaRen.FileStorage.Remote
{
    public interface IMetadataLoader
    {
        /// <summary>
        /// Returns a sequence of tasks rather than one task, so callers can handle each download
        /// result as it completes instead of waiting for all of them.
        /// </summary>
        System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task<ZallaRen.Communication.DownloadResult<RemoteDirectoryItem>>> LoadMetadata(System.Collections.Generic.IReadOnlyCollection<ZallaRen.Common.Mri> paths, ZallaRen.Communication.CachePreference cachePreference);
    }

    public interface IProviderConfiguration
    {
        System.Collections.Generic.IReadOnlyCollection<DirectoryDefinition> ListDefinitions(StorageGroup group);
        DirectoryDefinition DefinitionFromPath(ZallaRen.Common.Mri path);
        string HostFromRelativePath(string relativePath);
    }

    public interface IProviderConfigurationSource
    {
        System.Threading.Tasks.Task<IProviderConfiguration> LoadConfiguration();
    }

    public enum MetaDataLoaderType
    {
        Path,
        Id,
    }
}

namespace ZallaRen.Logging
{
    public enum ErrorKind
    {
        Error,
        Warning,
        Information,
    }

    public interface IApplicationLogging
    {
        bool EnableDebugLogging { get; set; }
        (System.Xml.Linq.XElement xml, System.Xml.Linq.XCData data) ReadLog();
        (System.Xml.Linq.XElement xml, System.Xml.Linq.XCData data) ReadLog(string path, bool isReadNewestFileOnly);
    }

    public interface IErrorConfiguration
    {
        bool ApplicationLogging { get; }
        bool IsSqlProviderLogConsoleEnabled { get; }
        string ContactEmail { get; }
        bool FormsWebBrowserFallbackMode { get; }
    }

    public interface IErrorReporter
    {
        System.Threading.Tasks.Task ReportErrors(string additionalInformation, string contactEmail, ZallaRen.Common.Entities.IEntityIdentifier relatedEntity, System.Xml.Linq.XDocument document, System.Threading.CancellationToken cancellationToken);
        System.Threading.Tasks.Task ReportFeedback(string feedback, string contactEmail, ZallaRen.Common.Entities.IEntityIdentifier relatedEntity, System.Xml.Linq.XDocument document, System.Threading.CancellationToken cancellationToken);
    }

    public interface IErrorSettings
    {
        bool ApplicationLogging { get; set; }
        bool IsSqlProviderLogConsoleEnabled { get; set; }
        string ContactEmail { get; set; }
    }

    public interface IErrorsService
    {
        bool HasLogonError { get; }
        System.Collections.Generic.IList<ZallaRen.Common.AntlrHelpers.ErrorData> CreateErrorsSnapshot();
        /// <summary>
        /// Takes the same ErrorData type that CreateErrorsSnapshot returns, so entries from a
        /// snapshot can be passed back for removal.
        /// </summary>
        void RemoveErrors(System.Collections.Generic.IEnumerable<ZallaRen.Common.AntlrHelpers.ErrorData> toRemove);
        void MarkAllUserErrorsAsOld();
        void AddError(bool userProblem, ErrorKind kind, System.Exception exception, string message);
    }

    public interface IErrorsServiceFilter
    {
        bool ShouldAddError(System.Exception exception);
    }

    /// <summary>
    /// T appears in no member signature; it only makes the adapter type distinct for each T.
    /// </summary>
    public interface ILoggingAdapter<T>
    {
        void LogDebug(string message, params object[] parameters);
        void LogError(System.Exception e, string v, params object[] parameters);
        void LogError(string v, params object[] parameters);
    }

    public interface IStatusMessageManager
    {
        StatusMessage StatusMessage { get; }
        /// <summary>
        /// The returned reference is disposable and its Message is writable, which lines up with
        /// the Pushed, Popped and Updated values of StatusMessageAction.
        /// </summary>
        IStatusMessageReference PushStatusMessage(string message);
    }

    public interface IStatusMessageReference : System.IDisposable
    {
        string Message { get; set; }
    }

    public enum LogType
    {
        MainApp = 0,
        ComApi = 1,
        Excel = 2,
        EViews = 3,
    }

    public enum LogonErrorKind
    {
        None = 0,
        LoginFailed = 1,
        AuthenticationIssue = 2,
    }

    public enum StatusMessageAction
    {
        Pushed = 0,
        Popped = 1,
        Updated = 2,
    }
}

namespace ZallaRen.Numerical
{
    public enum BayesianApproach
    {
        MinnesotaLitterman,
        None,
    }

    public enum CointegrationRankTestApproach
    {
        Johansen,
        PSS,
        None,
    }

    public enum EstimatorType
    {
        OLS,
        MLE,
    }

    public interface IBootstrapFunctionality
    {
        void Fit();
        void ComputeEstimate();
        int SampleSize { get; }
        /// <summary>
        /// Takes an index array and returns another IBootstrapFunctionality, so a resampled
        /// instance can be fitted and estimated through the same interface.
        /// </summary>
        IBootstrapFunctionality DrawSubsample(int[] selection);
    }

    public interface IMatrix
    {
        Vector RightMultiply(Vector vector);
        Vector LeftMultiply(Vector vector);
        Matrix Multiply(Matrix matrix);
        IMatrix Multiply(ZallaRen.Numerical.Matrices.DiagonalMatrix matrix);
        int RowCount { get; }
        int ColumnCount { get; }
        Matrix ToDense();
    }

    public interface IMatrixSquare : IMatrix
    {
        double Trace();
        double Determinant();
    }

    public interface IMatrixSymmetric : IMatrix
    {
        /// <summary>
        /// Hides IMatrix.Multiply(Matrix) with new. A call through an IMatrix reference binds to
        /// the base member, and a call through IMatrixSymmetric binds to this one. An implementer
        /// must therefore satisfy both, for example with one public method of this signature.
        /// </summary>
        new Matrix Multiply(Matrix matrix);
    }
}
