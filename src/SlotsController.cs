/*
 * Drives the row of reel column views. It starts their spins with the result columns, passes on a
 * stop request, reads visible cards by winning cell, and raises AnimationFinish once every column
 * has reported finishing. It also switches free-spin mode, which reverses the spin direction of
 * columns 0, 2 and 4 and changes the background and particles.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class SlotsController : MonoBehaviour {
	public event Action AnimationFinish;
	public SlotColumnView[] columns;

	[SerializeField]
	protected Background background;

	[SerializeField]
	protected ParticleSystem freeSpinParticles;

	/// <summary>
	/// Counts column finishes in the current spin and is reset to zero when it reaches the column
	/// count.
	/// </summary>
	private int columnsFinished;
	/// <summary>
	/// Counts nested free-spin requests; only the changes from 0 to 1 and from 1 to 0 update the
	/// visuals.
	/// </summary>
	private int freeSpinModeEntering;

	protected void Start() {
		foreach(var column in columns) {
			column.AnimationFinish += SlotColumn_AnimationFinish;
		}
	}

	public void Animate(SlotColumn[] slotColumns) {
		// Columns are paired with results by index, so slotColumns must not be longer than
		// columns.
		for(var i = 0; i < slotColumns.Length; i++) {
			columns[i].Animate(slotColumns[i]);
		}
	}

	public void AnimateDramatically(SlotColumn[] slotColumns, int columnNumberWithSecondScatter) {
		//non-dramatic animation for the columns like 1 2 3
		for(var i = 0; i <= columnNumberWithSecondScatter; i++) {
			columns[i].Animate(slotColumns[i]);
		}
		// One-shot extra handler: when the column with the second scatter stops, a drum roll plays
		// and every column is asked to switch to dramatic rotation.
		columns[columnNumberWithSecondScatter].AnimationFinish += ColumnNumberWithSecondScatter_AnimationFinish;

		//columns which have drama are: 4 5
		for(var i = columnNumberWithSecondScatter + 1; i < slotColumns.Length; i++) {
			columns[i].AnimateDramatically(slotColumns[i]);
		}
	}

	private void ColumnNumberWithSecondScatter_AnimationFinish(object sender, EventArgs eventArgs) {
		var column = (SlotColumnView)sender;
		column.AnimationFinish -= ColumnNumberWithSecondScatter_AnimationFinish;
        AudioManager.PlaySound("fx-reel-stop-drum-roll");
		foreach(var columnToSpeedup in columns) {
			// Columns that are still waiting or spinning switch to dramatic speed; those already
			// ending, stopped or dramatic only log a warning in the editor.
			columnToSpeedup.ActivateDramaticallyAnimation();
		}
	}

	public Card GetCard(GameLogic.GameWinCellRecord slotIndex) {
		SlotColumnView column = columns[slotIndex.col];
		var card = column.GetVisibleCardByIndex(slotIndex.row);

		return card;
	}

	public IList<Card> GetCards(GameLogic.GameWinCellRecord[] indexes) {
		var cards = new List<Card>(indexes.Length);

		foreach(var index in indexes) {
			cards.Add(GetCard(index));
		}

		return cards;
	}

	public void Initialize(SlotColumn[] slotColumns) {
		for(var i = 0; i < slotColumns.Length; i++) {
			columns[i].Initialize(slotColumns[i]);
		}
	}

	public void SetFreeSpinMode(bool isEnteringToFreeSpinMode) {
		if(isEnteringToFreeSpinMode) {
			freeSpinModeEntering++;

			if(freeSpinModeEntering == 1) {
				SwitchToFreeSpinMode(true);
			}
		} else {
			freeSpinModeEntering--;

			if(freeSpinModeEntering == 0) {
				SwitchToFreeSpinMode(false);
			}
		}
	}

	public void Stop() {
		foreach(var column in columns) {
			column.Stop();
		}
	}


	private void SlotColumn_AnimationFinish(object sender, EventArgs eventArgs) {
		columnsFinished++;

		if(columnsFinished == columns.Length) {
			columnsFinished = 0;
			// Stops the drum roll from a dramatic spin once all columns have finished.
			MasterAudio.StopAllOfSound("fx-reel-stop-drum-roll");
			OnAnimationFinish();
		}
	}

	private void OnAnimationFinish() {
		var handler = AnimationFinish;

		if(handler != null) {
			handler();
		}
	}

	private void SwitchToFreeSpinMode(bool freeSpin) {
		var direction = freeSpin ? SlotColumnView.Direction.Backward : SlotColumnView.Direction.Forward;
		// The fixed indices require at least five columns.
		columns[0].direction = direction;
		columns[2].direction = direction;
		columns[4].direction = direction;

		background.SetFreeSpinMode(freeSpin);

		if(freeSpin) {
			freeSpinParticles.Play();
		} else {
			freeSpinParticles.Stop();
		}
	}
}
