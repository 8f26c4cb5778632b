/*
 * Single-method contract whose Open returns a string.
 */
namespace ZallaRen.WpfClient.ChartCommon;

public interface IOpenValidateAndSanitizeSvg
{
	string Open();
}
