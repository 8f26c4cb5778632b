namespace ZallaRen.WpfClient.Behaviors
{
    /// <summary>
    /// Specifies how the event sender should be identified.
    /// </summary>
    public enum RoutingMode
    {
        /// <summary>
        /// Specifies the visual event route is followed and a handler is called for every occurrance of the specified event.
        /// Use this when listening to attached events, such as drag-and-drop.
        /// </summary>
        Default,

        /// <summary>
        /// Specifies the event handler is assigned directly to the CLR event.
        /// This allows listening to element specific events, such as Button.OnClick.
        /// </summary>
        Self
    }
}
