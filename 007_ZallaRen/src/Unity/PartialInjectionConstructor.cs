using System;
using System.Linq;
using System.Reflection;
using Unity.Injection;
using Unity.Registration;
using Unity.Resolution;

namespace ZallaRen.Unity
{
	/// <summary>
	/// Injects some of a constructor's parameters and lets the container resolve the others. The
	/// given values are matched in order to the constructor parameters whose type they fit (a
	/// ResolvedParameter by its type, a value by its runtime type); the constructor with the most
	/// parameters that takes all of them is used.
	/// </summary>
	public class PartialInjectionConstructor : InjectionMember
	{
		private readonly object[] m_values;

		public PartialInjectionConstructor(params object[] values)
		{
			m_values = values ?? throw new ArgumentNullException(nameof(values));
		}

		public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
		{
			foreach (var constructor in mappedToType.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
			{
				var arguments = Match(constructor.GetParameters());
				if (arguments != null)
				{
					// The container builds from the registration's injection members, so the full
					// constructor injection takes this one's place there.
					var injection = new InjectionConstructor(constructor, arguments);
					if (policies is InternalRegistration registration && registration.InjectionMembers != null)
					{
						registration.InjectionMembers = registration.InjectionMembers.Select(m => ReferenceEquals(m, this) ? injection : m).ToArray();
						registration.BuildRequired |= injection.BuildRequired;
					}

					injection.AddPolicies<TContext, TPolicySet>(registeredType, mappedToType, name, ref policies);
					return;
				}
			}

			throw new InvalidOperationException($"{mappedToType} has no constructor that takes the {m_values.Length} given parameters.");
		}

		private object[]? Match(ParameterInfo[] parameters)
		{
			var arguments = new object[parameters.Length];
			var next = 0;
			for (var i = 0; i < parameters.Length; i++)
			{
				if (next < m_values.Length && Fits(m_values[next], parameters[i].ParameterType))
					arguments[i] = m_values[next++];
				else
					arguments[i] = new ResolvedParameter(parameters[i].ParameterType);
			}

			return next == m_values.Length ? arguments : null;
		}

		private static bool Fits(object value, Type parameterType)
		{
			return value switch
			{
				null => !parameterType.IsValueType,
				ParameterBase parameter => parameterType.IsAssignableFrom(parameter.ParameterType),
				ParameterValue parameter => parameter.Equals(parameterType),
				_ => parameterType.IsInstanceOfType(value)
			};
		}
	}
}
