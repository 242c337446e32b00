/*
 * Places an "AnglerWild" effect over each cell it is asked to freeze and keeps exactly one effect
 * per row/column pair in a dictionary. FreezeCards plays the full freeze animation and counts the
 * cells it newly covers, while ShowIdle adds effects straight into their idle loop. When the
 * controller raises AnimationFinish, UnfreezeCards reads the current spin result. With no result
 * nothing changes, with no freeze line every effect is hidden, and otherwise only cells the game
 * logic no longer reports as frozen are hidden and dropped. Lookups compare row and col directly
 * instead of relying on the dictionary's key equality.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnglerFreezer : Freezer
{
    /// <summary>
    /// Number of effects created by the most recent FreezeCards call; it is reset at the start of
    /// that call, and ShowAngler reads it to choose its wait time.
    /// </summary>
    public int CountFreezedInCurrentSpin;

    /// <summary>
    /// Keys are collected here while the dictionary is being enumerated and removed afterwards,
    /// because a Dictionary cannot be modified during a foreach over it.
    /// </summary>
    private readonly List<GameLogic.GameWinCellRecord?> removed = new List<GameLogic.GameWinCellRecord?>();
    private readonly Dictionary<GameLogic.GameWinCellRecord, Effect> freezed = new Dictionary<GameLogic.GameWinCellRecord, Effect>();

    public AnglerFreezer(SlotsController controller)
        : base(controller)
    {
        // Each new AnglerFreezer adds its own handler, so every animation finish on this
        // controller can clear or thin out the effects.
        controller.AnimationFinish += UnfreezeCards;
    }

    /// <summary>
    /// Asks the column at slotIndex.col for a copy of its visible card at slotIndex.row.
    /// </summary>
    public Card GetCardCopy(GameLogic.GameWinCellRecord slotIndex)
    {
        SlotColumnView column = controller.columns[slotIndex.col];
        Card cardCopy = column.CopyVisibleCardByIndex(slotIndex.row);
        return cardCopy;
    }

    public override float FreezeCards(IEnumerable<GameLogic.GameWinCellRecord> indexes)
    {
        // Example: three cells with two already covered from an earlier spin create one effect,
        // the count ends at 1, and that effect's freeze length is returned.
        CountFreezedInCurrentSpin = 0;
        Effect effect = null;
        foreach (GameLogic.GameWinCellRecord slotIndex in indexes)
        {
            Card card = controller.GetCard(slotIndex);
            // A cell that is already covered keeps its first effect, so the same cell reported
            // again in a later spin does not get a second overlay.
            if (!ContainsKey(slotIndex))
            {
                effect = CreatEffect(card);
                effect.PlayDefault();
                CountFreezedInCurrentSpin++;
                freezed.Add(slotIndex, effect);
            }
        }

        // effect holds only the last effect created, so the returned value is that effect's
        // Duration, or 0 when no cell was new.
        if (effect != null)
            return effect.Duration;

        return 0;
    }

    public void ShowIdle(GameLogic.GameWinCellRecord[] indexes)
    {
        foreach (GameLogic.GameWinCellRecord slotIndex in indexes)
        {
            Card card = controller.GetCard(slotIndex);
            // Same duplicate check as FreezeCards, but the count is not touched and Idle skips the
            // freeze clip.
            if (!ContainsKey(slotIndex))
            {
                var effect = CreatEffect(card);
                effect.Idle();
                freezed.Add(slotIndex, effect);
            }
        }
    }    
    
    private bool ContainsKey(GameLogic.GameWinCellRecord slotIndex)
    {
        Effect effect = GetEffectBy(slotIndex);
        return effect != null;
    }

    private Effect CreatEffect(Card card)
    {
        Effect effect = EffectsManager.Instance.ShowEffect("AnglerWild");
        Transform cardTransform = card.CachedTransform;
        Transform trans = effect.transform;
        trans.position = cardTransform.position;
        // Position is set in world space before reparenting; assigning Transform.parent keeps that
        // world position, and the card's local scale is then copied across.
        trans.parent = EffectsManager.Instance.CachedTransform;
        trans.localScale = cardTransform.localScale;
        return effect;
    }

    private Effect GetEffectBy(GameLogic.GameWinCellRecord slotIndex)
    {
        foreach (var keyValuePair in freezed)
            if (keyValuePair.Key.row == slotIndex.row && keyValuePair.Key.col == slotIndex.col)
                return keyValuePair.Value;
        return null;
    }
    
    private GameLogic.GameWinCellRecord? GetKey(GameLogic.GameWinCellRecord slotIndex)
    {
        foreach (var keyValuePair in freezed)
            if (keyValuePair.Key.row == slotIndex.row && keyValuePair.Key.col == slotIndex.col)
                return keyValuePair.Key;
        return null;
    }

    private void RemoveAllWilds()
    {
        foreach (var keyValuePair in freezed)
            keyValuePair.Value.Hide();
        freezed.Clear();
    }

    private void RemoveSelectivelyWilds()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;

        foreach (var keyValuePair in freezed)
        {
            var cell = keyValuePair.Key;
            // IsFreeze takes the column first and then the row.
            if (!gameLogic.IsFreeze(cell.col, cell.row))
            {
                var value = GetEffectBy(cell);
                value.Hide();
                removed.Add(GetKey(cell));
            }
        }

        foreach (var removedKey in removed)
            freezed.Remove(removedKey.GetValueOrDefault());
        removed.Clear();
    }

    private void UnfreezeCards()
    {
        GameLogicWrapper gameLogic = GameContext.GameLogic;
        SpinResult spinResult = gameLogic.SpinResult;
        // Without a spin result the effects are left as they are.
        if (spinResult == null)
            return;

        if (spinResult.FreezeLine == null)
        {
            RemoveAllWilds();
            return;
        }

        if (spinResult.FreezeLine != null)
        {
            RemoveSelectivelyWilds();
        }
    }
}
