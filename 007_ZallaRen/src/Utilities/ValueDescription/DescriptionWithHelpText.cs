/*
 * Holds a description and its help text as an immutable value whose equality and hash depend on
 * both strings, so separate instances with the same text compare equal.
 */
namespace ZallaRen.Utilities.ValueDescription {

  public sealed class DescriptionWithHelpText : PropertyChangedBase {

    public DescriptionWithHelpText(string description, string helpText) {
      Description = description;
      HelpText = helpText;
    }


    public string Description { get; }
    public string HelpText { get; }


    public static bool operator ==(DescriptionWithHelpText first, DescriptionWithHelpText second) {
      // Equals here resolves to the static object.Equals, which treats two nulls as equal and one
      // null as unequal, and otherwise calls the override below.
      return Equals(first, second);
    }


    public static bool operator !=(DescriptionWithHelpText first, DescriptionWithHelpText second) {
      return !Equals(first, second);
    }


    public override bool Equals(object obj) {
      var option = obj as DescriptionWithHelpText;
      // This goes through the overloaded operator, which returns from object.Equals without
      // calling this method again.
      if (option == null) {
        return false;
      }

      return (Description == option.Description) && (HelpText == option.HelpText);
    }


    public override int GetHashCode() {
      // Equal objects have equal strings and so equal hash codes, which keeps this consistent with
      // Equals.
      return Description.GetHashCode() ^ HelpText.GetHashCode();
    }
  }
}
