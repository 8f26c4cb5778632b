/*
 * A single asynchronous call that applies a TimeSpan offset as the connection clock.
 */
namespace ZallaRen.ClientContract.Download;

using System;
using System.Threading.Tasks;

public interface IClockService
{
    Task SetConnectionClock(TimeSpan offset);
}
