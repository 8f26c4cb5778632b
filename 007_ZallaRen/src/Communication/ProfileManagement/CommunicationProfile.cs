/*
 * Holds one server connection profile (identifier, description, credentials, URL) as a record with
 * value-based equality.
 */
namespace ZallaRen.Communication.ProfileManagement;

using System;
using System.ComponentModel;

[Serializable]
[TypeConverter(typeof(CommunicationProfileConverter))]
public record CommunicationProfile(Guid Id, string Description, string Username, string Password, string ServerUrl)
{
  /// <summary>
  /// Assigns a fresh random Guid, so profiles built from identical text still compare unequal.
  /// </summary>
  public CommunicationProfile(string description, string username, string password, string serverUrl) :
    this(Guid.NewGuid(), description, username, password, serverUrl)
  {
  }
}
