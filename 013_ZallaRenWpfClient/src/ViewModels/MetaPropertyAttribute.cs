using System;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// Marks a channel view property that a channel list sets from the meta attribute of the
	/// channel's series with the given name (for example its Frequency).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class MetaPropertyAttribute : Attribute
	{
		public MetaPropertyAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
