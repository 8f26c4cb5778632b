// Stand-in for Telerik UI for WPF (Telerik.Windows.Data): filter, sort and group descriptors and
// the queryable collection view, on WPF's collection views.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

namespace Telerik.Windows.Data
{
    public enum FilterOperator
    {
        /// <summary>
        /// This stub has only IsEqualTo. Telerik's FilterOperator also has operators such as
        /// IsNotEqualTo, IsLessThan and Contains.
        /// </summary>
        IsEqualTo,
    }

    /// <summary>Keeps the items whose member compares to the value as the operator says.</summary>
    public class FilterDescriptor
    {
        public FilterDescriptor(string member, FilterOperator filterOperator, object? value)
        {
            Member = member;
            Operator = filterOperator;
            Value = value;
        }

        public string Member { get; set; }

        public FilterOperator Operator { get; set; }

        public object? Value { get; set; }

        /// <summary>
        /// The comparison here is always case-sensitive. Telerik's FilterDescriptor has
        /// IsCaseSensitive, which is false by default, so its string matches ignore case.
        /// </summary>
        public bool PassesFilter(object? item)
        {
            var actual = item == null ? null : MemberValue.Of(item, Member);
            return Operator switch
            {
                FilterOperator.IsEqualTo => Equals(actual, Value) || (actual != null && Value != null && Equals(actual, Convert.ChangeType(Value, actual.GetType()))),
                _ => throw new NotSupportedException(Operator.ToString()),
            };
        }
    }

    public class FilterDescriptorCollection : ObservableCollection<FilterDescriptor>
    {
        public bool PassesFilter(object? item) => this.All(d => d.PassesFilter(item));
    }

    public class SortDescriptor
    {
        public string Member { get; set; } = string.Empty;

        public ListSortDirection SortDirection { get; set; }
    }

    public class SortDescriptorCollection : ObservableCollection<SortDescriptor>
    {
    }

    public class GroupDescriptor
    {
        public string Member { get; set; } = string.Empty;
    }

    /// <summary>A collection view whose grouping is given by group descriptors.</summary>
    public class QueryableCollectionView : ListCollectionView
    {
        public QueryableCollectionView(IEnumerable sourceCollection)
            : base(sourceCollection as IList ?? sourceCollection.Cast<object>().ToList())
        {
            GroupDescriptors.CollectionChanged += (_, _) =>
            {
                GroupDescriptions.Clear();
                foreach (var descriptor in GroupDescriptors)
                    GroupDescriptions.Add(new PropertyGroupDescription(descriptor.Member));
            };
        }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new();
    }

    internal static class MemberValue
    {
        public static object? Of(object item, string member) =>
            TypeDescriptor.GetProperties(item).Find(member, false)?.GetValue(item)
            ?? item.GetType().GetProperty(member)?.GetValue(item);
    }
}
