// Stand-in for PlayMaker's FsmStateAction (the plug-in cannot be had here): an action of a state,
// called by its Fsm on entering the state, each frame until it finishes, and on leaving the state.
namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        internal bool finished;

        public Fsm Fsm { get; internal set; }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        public void Finish()
        {
            finished = true;
        }
    }
}
