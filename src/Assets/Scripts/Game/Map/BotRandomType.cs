/*
 * Three bot difficulty levels, Easy, Normal and Hard, numbered from zero.
 */
namespace Assets.Scripts.Game.Map
{
    public enum BotRandomType
    {
        Easy,
        Normal,
        Hard,
    }
}
