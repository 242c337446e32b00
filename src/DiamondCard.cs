/*
 * A card whose label shows the current bet's crystal price with a metric prefix, refreshed each
 * time it is taken from the pool.
 */
using UnityEngine;

public class DiamondCard : Card {
	[SerializeField]
	protected UILabel diamondsCountLabel;

	public override void Use() {
		base.Use();

		InitializeLabel();
	}

	private void InitializeLabel() {
		if(diamondsCountLabel != null && GameContext.GameLogic != null) {
			diamondsCountLabel.text = StringUtility.FormatWithMetricPrefix(GameContext.GameLogic.Bet.CrystalPrice);
		}
	}
}
