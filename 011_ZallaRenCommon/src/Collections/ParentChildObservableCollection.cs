/*
 * Two collections that tie each child's Parent to its membership. Adding or assigning a child sets
 * its Parent to the owner given at construction, and removing, replacing or clearing resets it to
 * default. A child whose Parent is already non-null is rejected with ArgumentException before the
 * list changes, so a child belongs to at most one owner at a time. The second class repeats the
 * same logic on ObservableItemCollection, so item PropertyChanged events are also relayed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
 
namespace ZallaRen.Common.Collections
{
 
    public sealed class ParentChildObservableCollection<TParent, TChild, TItem> : ObservableCollection<TItem>
        where TParent : class
        where TChild : class, IChild<TParent>, TItem
        where TItem : class
    {
        private readonly TParent m_parent;
 
        public ParentChildObservableCollection(TParent parent)
        {
            this.m_parent = parent;
        }
 
        protected override void ClearItems()
        {
            // Parents are reset before base.ClearItems, so handlers of the Reset event already see
            // the former children detached.
            using var iterator = GetEnumerator();
            while (iterator.MoveNext())
            {
                var child = (TChild)iterator.Current;
                child.Parent = default;
            }
 
            base.ClearItems();
        }
 
 
        protected override void InsertItem(int index, TItem item)
        {
            // Throws InvalidCastException if item is not a TChild. The Parent check comes before
            // the insert, so a rejected child leaves the list unchanged.
            var child = (TChild)(object)item;
            if (child.Parent != null)
            {
                throw new ArgumentException("Child may only belong to one parent.", nameof(item));
            }
 
            base.InsertItem(index, item);
 
            // Parent is set after base.InsertItem has raised CollectionChanged, so handlers of
            // that event still see the child's Parent as null.
            child.Parent = m_parent;
        }
 
        protected override void RemoveItem(int index)
        {
            var child = (TChild)(object)this[index];
            base.RemoveItem(index);
            child.Parent = default;
        }
 
        protected override void SetItem(int index, TItem item)
        {
            // Assigning the instance that already sits at this index also throws, because its
            // Parent is already set.
            var currentChild = (TChild)(object)item;
            if (currentChild.Parent != null)
            {
                throw new ArgumentException("Child may only belong to one parent.", nameof(item));
            }
 
            var oldChild = (TChild)(object)this[index];
            base.SetItem(index, item);
            oldChild.Parent = default;
            currentChild.Parent = m_parent;
        }
    }
 
    public sealed class ParentChildObservableItemCollection<TParent, TChild, TItem> : ObservableItemCollection<TItem>
        where TParent : class
        where TChild : class, IChild<TParent>, TItem
        where TItem : class, INotifyPropertyChanged
    {
        private readonly TParent m_parent;
 
        public ParentChildObservableItemCollection(TParent parent) : base()
        {
            this.m_parent = parent;
        }
 
        protected override void ClearItems()
        {
            using var iterator = GetEnumerator();
            while (iterator.MoveNext())
            {
                var child = (TChild)iterator.Current;
                child.Parent = default;
            }
 
            base.ClearItems();
        }
 
 
        protected override void InsertItem(int index, TItem item)
        {
            var child = (TChild)(object)item;
            if (child.Parent != null)
            {
                throw new ArgumentException("Child may only belong to one parent.", nameof(item));
            }
 
            base.InsertItem(index, item);
 
            // base.InsertItem has already subscribed to the item's PropertyChanged, so a change
            // event raised while setting Parent, if any, reaches ItemChanged. On removal,
            // base.RemoveItem unsubscribes first, so clearing Parent is not relayed.
            child.Parent = m_parent;
        }
 
        protected override void RemoveItem(int index)
        {
            var child = (TChild)(object)this[index];
            base.RemoveItem(index);
            child.Parent = default;
        }
 
        protected override void SetItem(int index, TItem item)
        {
            var currentChild = (TChild)(object)item;
            if (currentChild.Parent != null)
            {
                throw new ArgumentException("Child may only belong to one parent.", nameof(item));
            }
 
            var oldChild = (TChild)(object)this[index];
            base.SetItem(index, item);
            oldChild.Parent = default;
            currentChild.Parent = m_parent;
        }
    }
 
}
