namespace EnemyBehaviors
{
    internal partial class ScreenInfo
    {
        private static readonly int[][] KnownAspects = { new[] { 4, 3 }, new[] { 3, 2 }, new[] { 16, 10 }, new[] { 5, 3 }, new[] { 16, 9 } };

        /// <summary>
        /// The aspect of a screen as "W:H": a common aspect when the size is within 1% of it (1280x800 gives
        /// "16:10"), else the size reduced by its greatest common divisor.
        /// </summary>
        public static string GetAspectResolution(int width, int height)
        {
            foreach (int[] aspect in KnownAspects)
            {
                if (System.Math.Abs((float)width / height - (float)aspect[0] / aspect[1]) < 0.01f * aspect[0] / aspect[1])
                {
                    return aspect[0] + ":" + aspect[1];
                }
            }
            int a = width, b = height;
            while (b != 0)
            {
                int t = a % b;
                a = b;
                b = t;
            }
            return (width / a) + ":" + (height / a);
        }
    }
}
