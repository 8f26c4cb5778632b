using System.Globalization;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Common.Utilities
{
   public static class UsernameFormatter
   {
      public static string FormatUsername(string userName)
      {
         if (userName.IsNullOrEmpty())
         {
            return string.Empty;
         }

         // replace dots with spaces
         userName = userName.Replace('.', ' ');

         // cutoff email part
         var index = userName.IndexOf('@');
         // A leading '@' (index 0) is not cut, so the whole string is kept.
         if (index > 0)
         {
            userName =
               userName.Substring(0, index);
         }

         // Transform into Title Case
         var textInfo = CultureInfo.CurrentCulture.TextInfo;
         return textInfo.ToTitleCase(userName);
      }
   }
}
