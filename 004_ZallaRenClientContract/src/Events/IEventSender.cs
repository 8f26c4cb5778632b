/*
 * Sends any reference-type event asynchronously; the class constraint rules out value types.
 */
namespace ZallaRen.ClientContract.Events;

using System.Threading.Tasks;

public interface IEventSender
{
    Task Send<T>(T t) where T : class;
}
