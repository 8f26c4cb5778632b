using System.Collections.Generic;

namespace ZallaRen.Logging
{
    /// <summary>
    /// The status messages of the running jobs: the one pushed last that is still open is shown.
    /// Disposing a reference removes its message wherever it stands, so jobs that end out of
    /// order leave the others' messages in place.
    /// </summary>
    public sealed class StatusMessageManager : IStatusMessageManager
    {
        private readonly object m_lock = new object();
        private readonly List<Reference> m_messages = new List<Reference>();

        public StatusMessage StatusMessage
        {
            get
            {
                lock (m_lock)
                {
                    return m_messages.Count == 0 ? StatusMessage.Empty : new StatusMessage(m_messages[m_messages.Count - 1].Message);
                }
            }
        }

        public IStatusMessageReference PushStatusMessage(string message)
        {
            var reference = new Reference(this, message);
            lock (m_lock)
            {
                m_messages.Add(reference);
            }

            return reference;
        }

        private void Pop(Reference reference)
        {
            lock (m_lock)
            {
                m_messages.Remove(reference);
            }
        }

        private sealed class Reference : IStatusMessageReference
        {
            private readonly StatusMessageManager m_manager;

            public Reference(StatusMessageManager manager, string message)
            {
                m_manager = manager;
                Message = message;
            }

            public string Message { get; set; }

            public void Dispose() => m_manager.Pop(this);
        }
    }
}
