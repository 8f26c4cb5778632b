/*
 * Validates an e-mail address, returning an error message, or an empty string when valid.
 */
namespace ZallaRen.WpfClient.Utilities
{
  using System.Text.RegularExpressions;

  public static class SimpleEmailValidator
  {
    public static string IsValid(string emailAddress)
    {
      if (string.IsNullOrWhiteSpace(emailAddress))
      {
        return "You must enter an e-mail address";
      }

      return !Regex.IsMatch(
          emailAddress,
          @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}$",
          RegexOptions.IgnoreCase)
        ? "The entered text is not a valid e-mail address"
        : string.Empty;
    }
  }
}
