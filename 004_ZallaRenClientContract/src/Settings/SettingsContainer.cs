using ZallaRen.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Settings;

/// <summary>
/// Settings container.
/// </summary>
/// <param name="Settings"></param>
public record SettingsContainer(ClientContractSettings Settings)
{}
