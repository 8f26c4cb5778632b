/*
 * Declares one method that supplies an array of WPF animation timelines to callers.
 */
using System.Windows.Media.Animation;

namespace ZallaRen.MovieMaker
{
    public interface IAnimationProvider
    {
        AnimationTimeline[] GetAnimationTimelines();
    }
}
