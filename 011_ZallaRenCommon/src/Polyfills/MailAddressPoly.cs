using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;

namespace ZallaRen.Common.Polyfills
{
   /// <summary>
   /// Provides a non-throwing way to create a <see cref="MailAddress"/>, as available in .NET Core.
   /// </summary>
   public static class MailAddressPoly
   {
      /// <summary>
      /// Every exception from the constructor, including those for null, empty or malformed input,
      /// gives false with a null result.
      /// </summary>
      public static bool TryCreate([NotNullWhen(true)] string? address, [NotNullWhen(true)] out MailAddress? result)
      {
         try
         {
            result = new MailAddress(address);
            return true;
         }
         catch
         {
            result = null;
            return false;
         }
      }
   }
}
