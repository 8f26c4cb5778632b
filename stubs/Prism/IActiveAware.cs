// Stand-in for the Prism library (namespace Prism): only the members that the parts call.
namespace Prism
{
    /// <summary>An object that is told whether it is the active one (set by the region behaviors).</summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
