// Stand-in for PlayMaker's events and variables (the plug-in cannot be had here): an FsmEvent is
// known by its name; FsmBool, FsmInt, FsmString and FsmGameObject hold a value that actions given
// the same variable share.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        public FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class FsmBool
    {
        public bool Value { get; set; }
    }

    public class FsmInt
    {
        public int Value { get; set; }
    }

    public class FsmString
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }

    public class FsmGameObject
    {
        public GameObject Value { get; set; }
    }
}
