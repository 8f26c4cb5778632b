/*
 * Anything that exposes a read-only expression string.
 */
namespace ZallaRen.WpfClient.Modules.DynamicText {
	public interface IExpressionSource {
		string Expression { get; }
	}
}
