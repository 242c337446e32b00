// Stand-in for PlayMaker's PlayMakerFSM component (the plug-in cannot be had here): runs its Fsm,
// entering the start state on Start and updating the active state each frame; SendEvent fires an
// event by name.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    readonly Fsm fsm = new Fsm();

    public Fsm Fsm
    {
        get { return fsm; }
    }

    void Start()
    {
        fsm.Start();
    }

    void Update()
    {
        fsm.Update();
    }

    public void SendEvent(string eventName)
    {
        fsm.Event(eventName);
    }
}
