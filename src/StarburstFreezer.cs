/*
 * Turns whole reel columns into starburst wilds. For each freeze-line cell in row 1 of a column
 * not yet held, it puts a "StarburstWild" effect over that card, hides the column's three visible
 * cards and disables the column. The first column taken switches the controller into free-spin
 * mode. When the controller's animation finishes and the spin has no freeze line, free-spin mode
 * is switched off and every held column is re-enabled and its effect hidden. Each effect is freed
 * only on that column's own next AnimationFinish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StarburstFreezer : Freezer
{
    private readonly List<WildPair> wildPairs;

    public StarburstFreezer(SlotsController controller)
        : base(controller)
    {
        wildPairs = new List<WildPair>();
        controller.AnimationFinish += Controller_AnimationFinish;
    }

    public override float FreezeCards(IEnumerable<GameLogic.GameWinCellRecord> indexes)
    {
        Effect effect = null;
        foreach (GameLogic.GameWinCellRecord slotIndex in indexes)
        {
            SlotColumnView columnView = controller.columns[slotIndex.col];
            // Only a row-1 cell claims a column, so a line that touches a column only in row 0 or
            // row 2 does not freeze it; ContainColumn prevents a second effect in the same column.
            if (!ContainColumn(columnView) && slotIndex.row == 1)
            {
                // Checked before the Add, so free-spin mode is switched on only for the first
                // column of a group.
                if (wildPairs.Count == 0)
                {
                    controller.SetFreeSpinMode(true);
                }
                //Freeze column
                Card card = columnView.GetVisibleCardByIndex(slotIndex.row);
                effect = CreatEffect(card);
                wildPairs.Add(new WildPair(columnView, effect));
            }
        }
        if (effect != null)
            return effect.Duration;
        return 0;
    }

    private void Controller_AnimationFinish()
    {
        // Columns stay wild through every spin whose result still has a freeze line.
        if (GameContext.GameLogic.SpinResult.FreezeLine == null && wildPairs.Count > 0)
        {
            controller.SetFreeSpinMode(false);
            foreach (WildPair wildPair in wildPairs)
            {
                wildPair.Hide();
            }
            wildPairs.Clear();
        }
    }

    private bool ContainColumn(SlotColumnView column)
    {
        foreach (WildPair wildPair in wildPairs)
        {
            if (wildPair.Column == column)
            {
                return true;
            }
        }
        return false;
    }

    private Effect CreatEffect(Card card)
    {
        Effect effect = EffectsManager.Instance.ShowEffect("StarburstWild");
        Transform cardTransform = card.CachedTransform;
        Transform trans = effect.transform;
        trans.position = cardTransform.position;
        // The effect is lifted six levels above the card, out of the column's own hierarchy, so
        // this depends on the exact nesting depth of cards; MarkParentAsChanged lets NGUI
        // re-resolve the widget's panel.
        trans.parent = cardTransform.parent.parent.parent.parent.parent.parent;
        trans.localScale = cardTransform.localScale;
        NGUITools.MarkParentAsChanged(effect.gameObject);
        return effect;
    }

    private class WildPair
    {
        public WildPair(SlotColumnView column, Effect effect)
        {
            Column = column;
            Effect = effect;

            Column.IsEnabled = false;
            // Rows 0 to 2 are hard-coded: each column shows three visible cards, and all of them
            // are hidden beneath the effect.
            for (int row = 0; row < 3; row++)
            {
                Card card = column.GetVisibleCardByIndex(row);
                card.gameObject.SetActive(false);
            }
        }

        public SlotColumnView Column { get; private set; }

        private Effect Effect { get; set; }

        public void Hide()
        {
            Column.IsEnabled = true;
            // The handler is attached before the unfreeze starts so that Free waits for the
            // column's next animation finish; it removes itself, so it runs only once.
            Column.AnimationFinish += Column_AnimationFinish;

            Effect.Hide();
            // The effect is moved back under the column's first child while its unfreeze animation
            // plays.
            Effect.transform.parent = Column.CachedTransform.GetChild(0);
            NGUITools.MarkParentAsChanged(Effect.gameObject);
        }

        private void Column_AnimationFinish(object sender, EventArgs e)
        {
            Column.AnimationFinish -= Column_AnimationFinish;
            Effect.Free();
        }
    }
}
