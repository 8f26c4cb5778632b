// Stand-in for the Prism library (Prism.Logging): only the members that the parts call.
namespace Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn,
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low,
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
