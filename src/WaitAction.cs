/*
 * Pauses a chain for a set number of seconds with a coroutine on the supplied MonoBehaviour, then
 * executes the following actions; WaitForSeconds counts scaled game time.
 */
using System.Collections;
using UnityEngine;

public class WaitAction : ExecutingAction
{
    private readonly MonoBehaviour monoBehaviour;
    private readonly float time;

    public WaitAction(MonoBehaviour contextMonoBehaviour, float time)
    {
        monoBehaviour = contextMonoBehaviour;
        this.time = time;
    }

    private IEnumerator WaitCoroutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        InvokeNextActions();
    }

    public override void Execute()
    {
        monoBehaviour.StartCoroutine(WaitCoroutine(time));
    }
}
