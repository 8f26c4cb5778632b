/*
 * Passes each inserted or replacing item through the supplied function before it reaches
 * InsertCore or ReplaceAtCore, so the stored element is the function's result. A null function
 * throws ArgumentNullException at construction.
 */
using System;
 
namespace ZallaRen.Common.Collections
{
    public class WrappingAggregatedObservableCollection<T> : AggregatedObservableCollection<T>
    {
        private readonly Func<T, T> m_doWrap;
 
        public WrappingAggregatedObservableCollection(Func<T, T> doWrap)
        {
            this.m_doWrap = doWrap ?? throw new ArgumentNullException(nameof(doWrap));
        }
 
        protected override void InsertOverride(int index, T item)
        {
            InsertCore(index, Wrap(item));
        }
 
        protected override void ReplaceAtOverride(int index, T newItem)
        {
            ReplaceAtCore(index, Wrap(newItem));
        }
 
        private T Wrap(T item)
        {
            return m_doWrap(item);
        }
    }
 
}
