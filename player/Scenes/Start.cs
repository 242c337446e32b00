// The "Start" scene: the singleton manager with its singleton prefabs.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void Start()
        {
            SingletonManager manager = new GameObject("SingletonManager").AddComponent<SingletonManager>();
            manager.singletons = new BaseSingleton[]
            {
                Prefab<QualityManager>("QualityManager")
            };
        }
    }
}
