using System.Threading.Tasks;
using ZallaRen.Communication.Entity;

namespace Belnetor.Tests;

// The attribute dictionary source that the tests hand to the classes that type meta attributes:
// a fixed dictionary, which no update changes.
internal sealed class TestAttributeSource(IDictionaryAttributeCollection collection) : IDictionaryAttributeCollectionSource
{
    public IDictionaryAttributeCollection AttributeCollection => collection;
    public Task<IDictionaryAttributeCollection> AttributeCollectionAsync => Task.FromResult(collection);
    public int MaxUpdateInterval { get; set; }
    public void DoIncrementalUpdate(bool async) { }
    public Task DoIncrementalUpdateAsync() => Task.CompletedTask;
    public Task RecreateDatabase() => Task.CompletedTask;
    public void OptimizeDatabase() { }
}
