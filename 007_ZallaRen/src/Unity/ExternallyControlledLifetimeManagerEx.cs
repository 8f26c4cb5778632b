using Unity.Lifetime;

namespace ZallaRen.Unity
{
	/// <summary>
	/// An externally controlled lifetime (the container keeps a weak reference and never disposes
	/// the instance) that creates its own kind for each registration it is copied to, such as the
	/// registrations of child containers and generic types.
	/// </summary>
	public class ExternallyControlledLifetimeManagerEx : ExternallyControlledLifetimeManager
	{
		protected override LifetimeManager OnCreateLifetimeManager()
		{
			return new ExternallyControlledLifetimeManagerEx();
		}
	}
}
