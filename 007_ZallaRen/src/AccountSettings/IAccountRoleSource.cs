/*
 * Contract for the current account's profile title and named access rights, with a readiness flag
 * and an event raised when the user role changes.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.AccountSettings
{
   public interface IAccountRoleSource
   {
      string GetProfileTitle();
      bool HasAccess(string accessName);

      bool HasAccessToAny(params string[] accessName);

      bool IsReady { get; }

      event EventHandler<EventArgs> UserRoleChanged;

      void SetAccountAccess(string profileTitle, HashSet<string> accessNames);
   }
}
