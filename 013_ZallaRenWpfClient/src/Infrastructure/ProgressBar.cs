using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Progress from 0 to 1 that work advances and a progress popup shows.
    /// </summary>
    public sealed class ProgressBar : PropertyChangedBase
    {
        private double m_progress;

        public double Progress
        {
            get => m_progress;
            set => UpdateProperty(ref m_progress, value);
        }
    }
}
