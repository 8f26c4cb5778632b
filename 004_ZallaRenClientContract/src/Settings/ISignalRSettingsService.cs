/*
 * The same key-based store, load and clear operations, but over SettingsContainer values and
 * without generics.
 */
namespace ZallaRen.ClientContract.Settings;

using System.Threading.Tasks;
using ZallaRen.Common.Dtos;

public interface ISignalRSettingsService
{
    Task Store(string key, SettingsContainer value);
    Task Clear(string key);
    Task ClearAll();
    Task<SettingsContainer> Load(string key);
}
