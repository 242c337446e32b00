// Stand-in for PathologicalGames' PoolManager (the plug-in cannot be had here): the spawn pools of
// the loaded scenes by name. A SpawnPool registers itself under its object's name when it wakes.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }
}
