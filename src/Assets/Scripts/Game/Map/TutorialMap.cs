namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// The tutorial (map 0), played as a story map.
    /// </summary>
    public class TutorialMap : NormalMap
    {
        public TutorialMap(GameManager manager, MapData data)
            : base(manager, data)
        {
        }
    }
}
