/*
 * Declares a typed event lookup whose TEventType must derive from EventBase<TPayload>.
 */
namespace ZallaRen.Services.Events
{
  public interface IEventAgency
  {
    TEventType GetEvent<TEventType, TPayload>()
      where TEventType : EventBase<TPayload>;
  }
}
