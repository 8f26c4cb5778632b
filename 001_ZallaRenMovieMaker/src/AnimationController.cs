/*
 * Gathers animation timelines from a visual tree into one Storyboard and drives playback of that
 * Storyboard. SetTarget empties the storyboard and walks the target's visual tree depth-first.
 * Along the way it collects timelines from any element or DataContext that implements
 * IAnimationProvider, and from TimelineGroup children, which it retargets by name. The playback
 * methods all act on that shared Storyboard, so SetTarget should run before them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZallaRen.MovieMaker
{
    internal sealed class AnimationController
    {
        public Storyboard Storyboard { get; } = new Storyboard();

        public void SetTarget(FrameworkElement target)
        {
            // Clearing first drops timelines from an earlier target; a null target leaves the
            // storyboard empty.
            Storyboard.Children.Clear();

            if (target != null)
            {
                // A fresh set per call means providers seen for a previous target are gathered
                // again.
                SetupAnimation(target, target, new HashSet<IAnimationProvider>());
            }

            // Begin followed at once by Stop leaves the newly assembled storyboard stopped rather
            // than playing.
            Storyboard.Begin();
            Storyboard.Stop();
        }

        public void Begin()
        {
            Storyboard.Begin();
        }

        public void Resume()
        {
            Storyboard.Resume();
        }

        public void Stop()
        {
            Storyboard.Stop();
        }

        public void Pause()
        {
            Storyboard.Pause();
        }

        public void Seek(TimeSpan offset)
        {
            // SeekAlignedToLastTick applies the seek immediately instead of on the next tick.
            Storyboard.SeekAlignedToLastTick(offset);
        }

        public void SeekToEnd()
        {
            // A zero offset measured from the Duration origin lands at the end of the storyboard's
            // duration.
            Storyboard.SeekAlignedToLastTick(TimeSpan.Zero, TimeSeekOrigin.Duration);
        }

        /// <param name="depObj">parent to work on</param>
        /// <param name="target">visual root.</param>
        private void SetupAnimation(DependencyObject depObj, FrameworkElement target, HashSet<IAnimationProvider> treated)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                if (child != null)
                {
                    AddTimelines(child);
                    if (child is FrameworkElement element)
                    {
                        // The DataContext is checked too, so a bound data object can supply
                        // timelines.
                        AddTimelines(element.DataContext);
                    }

                    if (child is TimelineGroup group)
                    {
                        foreach (Timeline timeline in group.Children)
                        {
                            string targetName = Storyboard.GetTargetName(timeline);
                            // Each timeline is retargeted to the object its target name resolves
                            // to from the visual root; a name that resolves to nothing leaves the
                            // target null.
                            DependencyObject newTargetObject = target.FindName(targetName) as DependencyObject;
                            Storyboard.SetTarget(timeline, newTargetObject);
                            Storyboard.Children.Add(timeline);
                        }
                    }
                    // Recursion continues below every child, including TimelineGroup elements.
                    SetupAnimation(child, target, treated);
                }
            }

            void AddTimelines(object obj)
            {
                if (obj is IAnimationProvider animationProvider)
                {
                    // Add returns false for a provider already met, so one reached through several
                    // elements contributes only once.
                    if (treated.Add(animationProvider))
                    {
                        foreach (AnimationTimeline animationTimeline in animationProvider.GetAnimationTimelines())
                        {
                            // This guards against two providers returning the same timeline;
                            // timelines added from TimelineGroup skip this check.
                            if (!Storyboard.Children.Contains(animationTimeline))
                            {
                                Storyboard.Children.Add(animationTimeline);
                            }
                        }
                    }
                }
            }
        }
    }
}
