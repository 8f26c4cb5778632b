/*
 * Defines the three playback states, stopped, playing and paused, as a plain enumeration.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace ZallaRen.MovieMaker
{
    public enum AnimatorState
    {
        Stopped, Playing, Paused
    }
}
