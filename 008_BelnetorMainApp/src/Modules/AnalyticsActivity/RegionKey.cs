/*
 * Wraps a list of region names as a value key: two keys are equal when their lists hold the same
 * strings in the same order, and the hash follows the same contents.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed record RegionKey(List<string> Region)
{
   public bool Equals(RegionKey? other)
   {
      return other is not null && Region.SequenceEqual(other.Region);
   }

   public override int GetHashCode()
   {
      // Starts at 5381 and for each item multiplies by 33 (shift plus add), then XORs the item's
      // hash; an empty list hashes to 5381.
      var hash = 5381;
      foreach (var item in Region)
         hash = ((hash << 5) + hash) ^ item.GetHashCode();
      return hash;
   }

   private bool PrintMembers(StringBuilder builder)
   {
      RuntimeHelpers.EnsureSufficientExecutionStack();

      builder.Append("Region = ");
      builder.Append(Region);
      return true;
   }
}
