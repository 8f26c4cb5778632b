/*
 * Stores, loads and clears one or all settings by string key; Load is generic and limited to
 * ClientContractSettings subtypes.
 */
namespace ZallaRen.ClientContract.Settings;

using System.Threading.Tasks;

public interface ISettingsService
{
    Task Store(string key, ClientContractSettings value);
    Task Clear(string key);
    Task ClearAll();
    Task<T> Load<T>(string key) where T : ClientContractSettings;
}
