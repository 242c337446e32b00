/*
 * Forwards an NGUI click to every listed PlayMaker FSM as the configured event name, in array
 * order.
 */
using UnityEngine;

/// <summary>
/// Send FSM events on OnClick.
/// </summary>
/// <remarks>
/// Warning: custom NGUI component for working with fsm events (Playmaker).
/// </remarks>
public class UIButtonFsmEvent : MonoBehaviour 
{
	[SerializeField]
	protected PlayMakerFSM[] targets;
	[SerializeField]
	protected string eventName;


	protected void OnClick()
	{
		// Unity messages such as OnClick also reach disabled behaviours, so the enabled flag is
		// checked here.
		if (enabled)
		{
			Send();
		}
	}


	void Send()
	{
		foreach (var target in targets)
		{
			target.SendEvent(eventName);
		}
	}
}
