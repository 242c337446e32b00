using UnityEngine;

/// <summary>
/// Describes an object that can get terminate signal, when game is closing.
/// </summary>
public interface ITerminated
{
    /// <summary>
    /// Called when game is closed.
    /// </summary>
    void Terminate();
}
