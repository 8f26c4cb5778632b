using System.Collections.Generic; namespace ZallaRen.WpfClient.ViewModels { public interface IAnalysisViewMetadata { string Title { get; } IEnumerable<string> CollectTextsForSearching(); } }
