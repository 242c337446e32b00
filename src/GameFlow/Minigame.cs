namespace Slots.GameFlow
{
    /// <summary>
    /// A bonus minigame of the game flow; Ad marks the ones that may be played in ad mode.
    /// </summary>
    public class Minigame
    {
        public string Name { get; set; }

        public Scene Scene { get; set; }

        public bool Ad { get; set; }
    }
}
