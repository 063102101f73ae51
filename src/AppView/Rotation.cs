/*
 * Names four quarter-turn rotations, numbered 0 to 3 in ninety-degree steps.
 */
using Android.Views;

namespace AppView
{
    public enum Rotation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }
}
