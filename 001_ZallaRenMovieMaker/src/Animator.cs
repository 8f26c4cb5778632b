/*
 * Plays a storyboard that animates a FrameInfo value on a target element, and exposes bindable
 * State and StatusText properties. The AnimationController's storyboard holds the FrameInfo
 * animation and reports clock changes: its CurrentStateInvalidated handler sets State to Playing
 * or Stopped, while Pause and Resume set Paused and Playing themselves. While State is Playing, a
 * DispatcherTimer keeps refreshing StatusText as "current / total" from the storyboard's current
 * time. Properties raise PropertyChanged only when their value actually changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ZallaRen.MovieMaker
{
    public sealed class Animator : INotifyPropertyChanged
    {
        /// <summary>
        /// Chains with no target and a zero duration, then refreshes StatusText in case neither
        /// chained setter changed anything.
        /// </summary>
        public Animator() : this(null, TimeSpan.Zero)
        {
            SetStatusText();
        }


        private readonly FrameInfoAnimationTimeline m_animation = new FrameInfoAnimationTimeline();
        private readonly AnimationController m_controller = new AnimationController();
        /// <summary>
        /// A zero interval makes the timer tick as often as the dispatcher can run it; the State
        /// setter starts it only while Playing.
        /// </summary>
        private readonly DispatcherTimer m_timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(0) };
        private AnimatorState m_state;
        private string m_statusText = string.Empty;
        /// <summary>
        /// Cached formatted duration, rewritten by the Duration setter and used as the right-hand
        /// half of StatusText.
        /// </summary>
        private string m_durationStr = TimeSpanToString(TimeSpan.Zero);

        public Animator(FrameworkElement target, TimeSpan duration)
        {
            m_timer.Tick += (s, e) => SetStatusText();
            // Maps the storyboard clock onto State: Active gives Playing, and any other state
            // (Filling after the end, or Stopped) gives Stopped.
            m_controller.Storyboard.CurrentStateInvalidated += (s, e) =>
            {
                if (m_controller.Storyboard.GetCurrentState() == ClockState.Active)
                    State = AnimatorState.Playing;
                else
                    State = AnimatorState.Stopped;
            };

            Target = target;
            Duration = duration;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FrameworkElement Target
        {
            // The target is kept only as the animation's attached Storyboard target, so no
            // separate field can drift from it.
            get => Storyboard.GetTarget(m_animation) as FrameworkElement;
            set
            {
                if (Storyboard.GetTarget(m_animation) != value)
                {
                    // The animation, the controller and the storyboard's children are all updated
                    // so that the next Begin animates the new element.
                    Storyboard.SetTarget(m_animation, value);
                    m_controller.SetTarget(value);
                    m_controller.Storyboard.Children.Add(m_animation);
                    OnPropertyChanged();
                    SetStatusText();
                }
            }
        }

        public TimeSpan Duration
        {
            get => m_animation.Duration.TimeSpan;
            set
            {
                if (m_animation.Duration != value)
                {
                    // Storyboard and animation get the same length, so the storyboard clock and
                    // the total inside each FrameInfo agree.
                    m_controller.Storyboard.Duration = value;
                    m_animation.Duration = value;
                    m_durationStr = TimeSpanToString(value);
                    OnPropertyChanged();
                    SetStatusText();
                }
            }
        }

        public string StatusText
        {
            get => m_statusText;
            private set
            {
                if (m_statusText != value)
                {
                    m_statusText = value;
                    OnPropertyChanged();
                }
            }
        }

        public AnimatorState State
        {
            get => m_state;
            private set
            {
                if (m_state != value)
                {
                    m_state = value;

                    // The timer runs only while Playing, so StatusText stops changing once paused
                    // or stopped.
                    if (value == AnimatorState.Playing)
                        m_timer.Start();
                    else
                        m_timer.Stop();

                    // StatusText is refreshed before State is announced, so listeners reacting to
                    // State already see the matching text.
                    SetStatusText();
                    OnPropertyChanged();
                }
            }
        }

        public void Play()
        {
            // Target and animation are handed to the controller again before Begin.
            m_controller.SetTarget(Target);
            m_controller.Storyboard.Children.Add(m_animation);
            m_controller.Begin();
        }

        public void PlayOrPause()
        {

            switch (State)
            {
                case AnimatorState.Playing:
                    Pause();
                    break;
                case AnimatorState.Paused:
                    Resume();
                    break;
                case AnimatorState.Stopped:
                    Play();
                    break;
            }
        }

        public void Resume()
        {
            // Sets State directly, because the storyboard handler only ever produces Playing or
            // Stopped.
            m_controller.Resume();
            State = AnimatorState.Playing;
        }

        public void Stop()
        {
            m_controller.Stop();
        }

        public void StopAndSeekToEnd()
        {
            // Stops first, then moves the position to the end.
            Stop();
            SeekToEnd();
        }

        public void Pause()
        {
            // Sets Paused directly, for the same reason as Resume.
            m_controller.Pause();
            State = AnimatorState.Paused;
        }

        public void Seek(TimeSpan offset)
        {
            m_controller.Seek(offset);
        }

        public void SeekToEnd()
        {
            m_controller.SeekToEnd();
        }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetStatusText()
        {
            // When stopped, both halves show the full duration, e.g. "00:05.0 / 00:05.0";
            // otherwise the left half is the storyboard's current time.
            if (m_state == AnimatorState.Stopped)
                StatusText = m_durationStr + " / " + m_durationStr;
            else
                StatusText = TimeSpanToString(m_controller.Storyboard.GetCurrentTime()) + " / " + m_durationStr;
        }


        /// <summary>
        /// Shows minutes, seconds and tenths with the current culture's separators; hours are
        /// dropped. Example: 1 min 5.37 s gives Minutes 1, Seconds 5 and Milliseconds 370 / 100 =
        /// 3, so "01:05.3" with ':' and '.' separators.
        /// </summary>
        private static string TimeSpanToString(TimeSpan time)
        {
            return time.Minutes.ToString("00") + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator +
                   time.Seconds.ToString("00") + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator +
                   (time.Milliseconds / 100).ToString();
        }

        /// <summary>
        /// Animation whose value is a FrameInfo for the clock's position, aimed at
        /// WpfMovieJob.FrameInfoProperty by its constructor.
        /// </summary>
        private sealed class FrameInfoAnimationTimeline : AnimationTimeline
        {
            public FrameInfoAnimationTimeline()
            {
                Storyboard.SetTargetProperty(this, new PropertyPath(WpfMovieJob.FrameInfoProperty));
            }

            public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
            {
                // A stopped clock yields FrameInfo.Empty instead of a position.
                if (animationClock.CurrentState == ClockState.Stopped)
                    return FrameInfo.Empty;

                // Built from the clock's elapsed time and this timeline's own Duration, which must
                // therefore hold a TimeSpan.
                return new FrameInfo(animationClock.CurrentTime.Value, Duration.TimeSpan);
            }

            public override Type TargetPropertyType => typeof(FrameInfo);

            /// <summary>
            /// Freezable requires this factory so WPF can clone the timeline.
            /// </summary>
            protected override Freezable CreateInstanceCore()
                => new FrameInfoAnimationTimeline();
        }
    }
}
