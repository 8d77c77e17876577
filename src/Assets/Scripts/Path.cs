namespace Assets.Scripts
{
    public static class Path
    {
        /// <summary>
        /// The resource list: ID,Type,IsLoad,Path.
        /// </summary>
        public const string BaseResourceURL = "GameResource/CSV/resourcelist";
    }
}
