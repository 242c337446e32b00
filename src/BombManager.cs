/*
 * Plays out a bomb blast. It shows a white background and a shaking penalty label at the bomb's
 * screen position, lowers the score, and force-cuts every other fruit in the scene. It then
 * broadcasts a bonus-mode enter with type BOMB. DoublerManager and FreezeManager listen for that
 * broadcast to end their modes early, and BonusManager listens to delay its next bonus roll.
 */
using PathologicalGames;
using UnityEngine;


public class BombManager : Singleton<BombManager>
{
    private GameObject currentExplodedBomb;

    public void ActivateExplosion(GameObject bomb)
    {
        // This is held only for the duration of ActivateExplosion so ProcessOtherFruits can skip
        // the bomb, and it is cleared afterwards.
        currentExplodedBomb = bomb;

        CreateBackground();
        CreateMessage(currentExplodedBomb.transform.position);
        Singleton<ScoreManager>.Instance.DecreaseScore();
        ProcessOtherFruits();
        Messenger<Fruit.FruitType, string>.Broadcast(Events.MODE_BONUS_ENTER, Fruit.FruitType.BOMB, Const.BOMB);
    }

    private void ProcessOtherFruits()
    {
        Fruit[] fruits = FindObjectsOfType<Fruit>();
        for (int i = 0; i < fruits.Length; i++)
        {
            // Every fruit except the bomb's own object is cut through ForceProcessFruit. That path
            // gives pieces and effects but no Sequel, so no score is added.
            if(fruits[i].gameObject != currentExplodedBomb )
                fruits[i].ForceProcessFruit();
        }
        currentExplodedBomb = null;
    }


    private void CreateBackground()
    {
        Transform back = PoolManager.Pools[Const.UI].Spawn(Const.WHITE_BACK);
        back.localScale = Vector3.one;
        back.localPosition = Vector3.zero;
    }

    private void CreateMessage(Vector3 bombPosition)
    {
        Transform comboTransform = PoolManager.Pools[Const.UI].Spawn(Const.BOMB_MESSAGE);
        // The label shows the amount lost per fruit with a minus sign. For example, an
        // AmountOneFruit of 10 gives "-10" followed by a newline.
        comboTransform.GetComponent<UILabel>().text = "-" + Singleton<ScoreManager>.Instance.AmountOneFruit.ToString() + "\n";

        comboTransform.localScale = Vector3.one;
        // Converts the bomb's world position to UI space using the UI root's manual height, the
        // same way combo labels are placed.
        comboTransform.position = Utils.World2UI(bombPosition, Singleton<ComboManager>.Instance.UIRoot.manualHeight);
        comboTransform.GetComponent<Shake>().ShakeIt(0.5f * 2f, 25f);
    }
}
