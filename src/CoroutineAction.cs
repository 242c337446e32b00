/*
 * Runs a coroutine on the given MonoBehaviour as a chain step and executes the following actions
 * only after that coroutine has finished.
 */
using System.Collections;
using UnityEngine;

public class CoroutineAction : ExecutingAction
{
    protected IEnumerator coroutine;
    private readonly MonoBehaviour monoBehaviour;

    public CoroutineAction(MonoBehaviour contextMonoBehaviour, IEnumerator coroutine)
    {
        this.coroutine = coroutine;
        monoBehaviour = contextMonoBehaviour;
    }

    /// <summary>
    /// For subclasses that assign the protected coroutine field themselves before Execute is
    /// called.
    /// </summary>
    protected CoroutineAction(MonoBehaviour contextMonoBehaviour)
    {
        monoBehaviour = contextMonoBehaviour;
    }

    private IEnumerator ExecutableCoroutine()
    {
        // Yielding on the started coroutine waits until it ends; if the host object is
        // deactivated, the following actions never run.
        yield return monoBehaviour.StartCoroutine(coroutine);
        InvokeNextActions();
    }

    public override void Execute()
    {
        monoBehaviour.StartCoroutine(ExecutableCoroutine());
    }
}
