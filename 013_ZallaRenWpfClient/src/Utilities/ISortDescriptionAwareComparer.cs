/*
 * Non-generic comparer that can be given the current SortDescriptions through Prepare.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Utilities
{
    public interface ISortDescriptionAwareComparer : IComparer
    {
        void Prepare( ICollection<SortDescription> sortDescriptions );
    }
}
