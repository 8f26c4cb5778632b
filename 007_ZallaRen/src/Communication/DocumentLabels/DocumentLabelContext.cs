using ZallaRen.Common;

namespace ZallaRen.Communication.DocumentLabels
{
	/// <summary>
	/// The document that label suggestions are asked for, by its path (none before it is saved).
	/// </summary>
	public sealed record DocumentLabelContext(Mri? Path);
}
