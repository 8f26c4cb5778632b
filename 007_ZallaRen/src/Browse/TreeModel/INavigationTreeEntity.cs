using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.Browse.TreeModel
{
   /// <summary>
   /// Each tree row wraps one IEntity, and the properties below describe how that row is laid out
   /// and shown.
   /// </summary>
   public interface INavigationTreeEntity
   {
      /// <summary>
      /// This is the underlying entity, and Title and Titles are the text shown for it.
      /// </summary>
      IEntity Entity { get; }

      /// <summary>
      /// Shows summary text for entity, or if not available, title
      /// </summary>
      string Title { get; }

      /// <summary>
      /// Shows summary text for entity, or if not available, title
      /// </summary>
      StringWithTranslation Titles { get; }

      /// <summary>
      /// indent header and title text
      /// </summary>
      int IndentationLevel { get; }

      /// <summary>
      /// display entity in black (not gray)
      /// </summary>
      bool Emphasized { get; }

      /// <summary>
      /// display entity in all caps
      /// </summary>
      bool GroupHeader { get; }

      /// <summary>
      /// display blank space before
      /// </summary>
      bool HasSpaceAbove { get; }

      bool IsOrdered { get; }

      bool IsShownBelow { get; }

      string NodeId { get; }
   }
}
