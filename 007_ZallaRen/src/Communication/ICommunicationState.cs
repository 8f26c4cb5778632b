/*
 * Read-write state for communication: the preferred server and server list, when servers were last
 * selected and order-tested, per-server failure counts, the department, user identity, roles and
 * groups, and the last certificate thumbnail.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Communication
{
   public interface ICommunicationState
   {
      string PreferredServer { get; set; }

      DateTime TimeForLastServerSelection { get; set; }

      string Department { get; set; }

      IEnumerable<string> ServerList { get; set; }

      bool IsFixedServerList { get; }

      IEnumerable<string> UserRoles { get; set; }

      IEnumerable<string> UserGroups { get; set; }

      string UserFullName { get; set; }

      int GkUserId { get; set; }

      string UserTracker { get; set; }

      string EscapedServiceName { get; set; }

      DateTime TimeForLastServerOrderTest { get; set; }

      string LastCertificateThumbnail { get; set; }

      /// <summary>
      /// This has only a getter, so callers change the counts inside the dictionary and cannot swap
      /// in a new one.
      /// </summary>
      IDictionary<string, int> OrderTestServerFailCount { get; }
   }
}
