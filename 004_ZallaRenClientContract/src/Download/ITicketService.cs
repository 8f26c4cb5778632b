/*
 * An asynchronous contract that returns a generated secret as a string.
 */
namespace ZallaRen.ClientContract.Download;

using System.Threading.Tasks;

public interface ITicketService
{
    Task<string> GenerateSecret();
}
