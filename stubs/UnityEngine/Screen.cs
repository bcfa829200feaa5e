// Stands in for UnityEngine.Screen: a fixed 1280x720 display (layout code divides by its size), and the sleep
// timeout setting, stored.
namespace UnityEngine
{
    public static class Screen
    {
        const int Width = 1280;
        const int Height = 720;

        public static int width { get { return Width; } }
        public static int height { get { return Height; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = Width;
                r.height = Height;
                r.refreshRate = 60;
                return r;
            }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
