/*
 * On an NGUI click, sends the configured event name to the assigned PlayMaker FSM.
 */
using UnityEngine;

public class FSMButton : MonoBehaviour
{
	[SerializeField]
	protected PlayMakerFSM fsm;

    [SerializeField]
    protected string eventName;

    protected void OnClick()
	{
		fsm.SendEvent(eventName);
	}
}
