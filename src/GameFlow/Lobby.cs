namespace Slots.GameFlow
{
    /// <summary>
    /// A lobby of the game flow and its scene.
    /// </summary>
    public class Lobby
    {
        public string Name { get; set; }

        public Scene Scene { get; set; }
    }
}
