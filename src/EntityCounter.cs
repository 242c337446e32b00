using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rigidbodies of the coins and prizes on the board.
/// </summary>
public class EntityCounter : Singleton<EntityCounter>
{
    public List<Rigidbody> EntityList = new List<Rigidbody>(100);
}
