using System.ComponentModel;

namespace ZallaRen.WindowsClient.Profile
{
    /// <summary>
    /// The data server that a communication profile connects to.
    /// </summary>
    public enum ServerSelection
    {
        [Description("Production")]
        Prod,

        [Description("Weekly test")]
        Weekly,

        [Description("Daily test")]
        Daily,
    }
}
