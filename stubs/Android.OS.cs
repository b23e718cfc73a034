// Stand-in for Android.OS, Android.Graphics and Android.Runtime: the device's one vibrator records
// what it plays instead of shaking anything.
using System;

namespace Android.OS
{
    public class Bundle { }

    public interface IBinder { }

    public class Vibrator : Java.Lang.Object
    {
        public bool HasVibrator { get; set; } = true;

        /// <summary>The pattern playing, or null when off.</summary>
        public long[] Pattern { get; private set; }
        public int Repeat { get; private set; } = -1;

        /// <summary>The effect it was given; null when played through Vibrate(long[], int).</summary>
        public VibrationEffect Effect { get; private set; }

        public void Vibrate(VibrationEffect effect)
        {
            Vibrate(effect.Timings, effect.Repeat);
            Effect = effect;
        }

        public void Vibrate(long[] pattern, int repeat)
        {
            Pattern = pattern;
            Repeat = repeat;
            Effect = null;
        }

        public void Cancel() => Pattern = null;
    }

    public class VibrationEffect
    {
        public long[] Timings { get; private set; }
        public int Repeat { get; private set; }

        public static VibrationEffect CreateWaveform(long[] timings, int repeat) =>
            new VibrationEffect { Timings = timings, Repeat = repeat };
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes { N = 24, O = 26, Tiramisu = 33 }
}

namespace Android.Graphics
{
    public readonly record struct Color(int Argb)
    {
        public static Color White => new Color(-1);
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }
}
