using UnityEngine;

/// <summary>
/// Item pack.
/// </summary>
public class ItemPack : MonoBehaviour
{
    // coin prize
    public int reward;
    
    // Increases count of coins by reward.
    public void OnClick()
    {
        Singleton<CoinManager>.Instance.Increase(reward);
    }
}
