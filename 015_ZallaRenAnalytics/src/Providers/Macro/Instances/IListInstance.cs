/*
 * A macro list that enumerates its items and knows its own type and its item type. Count,
 * emptiness, First, Last, Sort and indexing all return macro instances, so results stay within the
 * macro type system. OrderBy, OrderByDescending and Where run asynchronously and take an execution
 * context and a macro member to apply, while Contains takes only a value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro.Instances {
    public interface IListInstance : IEnumerable<MacroInstance> {
        MacroType InstanceType { get; }
        MacroType ItemType { get; }
        bool HasValue { get; }
        MacroInstance IsEmpty { get; }
        MacroInstance First();
        MacroInstance Last();
        MacroInstance Sort();
        MacroInstance Count { get; }
        MacroInstance this[int index] { get; }
        Task<MacroInstance> OrderBy(IMacroExecutionContext context, MacroMember selector);
        Task<MacroInstance> OrderByDescending(IMacroExecutionContext context, MacroMember selector);
        Task<MacroInstance> Where(IMacroExecutionContext context, MacroMember predicate);
        Task<MacroInstance> Contains(MacroInstance value);
    }
}
