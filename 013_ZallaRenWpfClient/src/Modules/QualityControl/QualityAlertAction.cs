/*
 * The user's answer to a quality alert: accept one problem, cancel, or accept all.
 */
namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public enum QualityAlertAction
    {
        SingleOk,
        Cancel,
        OkForAll
    }
}
