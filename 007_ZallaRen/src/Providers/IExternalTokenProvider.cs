/*
 * Declares a single asynchronous call that yields a token string.
 */
using System.Threading.Tasks;

namespace ZallaRen.Providers
{
  public interface IExternalTokenProvider
  {
    Task<string> GetExternalToken();
  }
}
