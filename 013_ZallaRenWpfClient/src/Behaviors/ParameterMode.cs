using System.Windows;

namespace ZallaRen.WpfClient.Behaviors
{
    /// <summary>
    /// Specifies the object assigned as a parameter for a command.
    /// </summary>
    public enum ParameterMode
    {
        /// <summary>
        /// Specifies the CommandParameter of the Element with the handler is used.
        /// If the CommandParameter is null and no handlers assigned, this is the default.
        /// </summary>
        CommandParameter,

        /// <summary>
        /// Specifies the Sender of the event with the handler is used.
        /// </summary>
        Sender,

        /// <summary>
        /// Specifies the EventArgument of the event is used. This is the default when handlers
        /// are assigned.
        /// </summary>
        EventArgument,

        /// <summary>
        /// Specifies the OriginalSource.DataContext of the event is used.
        /// </summary>
        OriginalSourceDataContext,

        /// <summary>
        /// Specifies the DataContext of the element with the handler is used.
        /// </summary>
        DataContext,

        /// <summary>
        /// Specifies the object originating the event is used.
        /// </summary>
        OriginalSource,
    }
}
