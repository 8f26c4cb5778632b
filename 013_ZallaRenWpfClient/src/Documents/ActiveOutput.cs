/*
 * Selects the active document output; Manuscript is the zero default.
 */
namespace ZallaRen.WpfClient.Documents;

public enum ActiveOutput
{
	Manuscript,
	Binder,
	Variables
}
