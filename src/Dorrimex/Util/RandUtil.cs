namespace Dorrimex.Util
{
    public static class RandUtil
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// A whole number from min up to but not including max, e.g. RandInt(1, 6) gives 1 to 5.
        /// </summary>
        public static int RandInt(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
