using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.AccountSettings
{
   /// <summary>
   /// The signed-in account's profile title and access names, as <see cref="SetAccountAccess"/>
   /// hands them on. Until then the source is not ready and grants no access.
   /// </summary>
   public sealed class AccountRoleSource : IAccountRoleSource
   {
      private volatile HashSet<string> m_accessNames = new();
      private string m_profileTitle = string.Empty;

      public bool IsReady { get; private set; }

      public event EventHandler<EventArgs> UserRoleChanged;

      public string GetProfileTitle()
      {
         return m_profileTitle;
      }

      public bool HasAccess(string accessName)
      {
         return m_accessNames.Contains(accessName);
      }

      public bool HasAccessToAny(params string[] accessName)
      {
         var accessNames = m_accessNames;
         return accessName.Any(accessNames.Contains);
      }

      public void SetAccountAccess(string profileTitle, HashSet<string> accessNames)
      {
         m_profileTitle = profileTitle;
         m_accessNames = new HashSet<string>(accessNames);
         IsReady = true;
         UserRoleChanged?.Invoke(this, EventArgs.Empty);
      }
   }
}
