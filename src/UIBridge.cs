/*
 * Holds scene references to the bet, coins, diamonds and spin-button controllers plus the game
 * mechanic. The last instance to run Awake is exposed as Instance.
 */
using GameLogic;
using UnityEngine;

public class UIBridge : MonoBehaviour {
	public BetController betController;
	public CoinsController coinsController;
	public  DiamondsController diamondsController;
	public GameLogicList gameMechanic;
	public SpinButtonController spinButtonController;

	public static UIBridge Instance { get; private set; }

	protected void Awake() {
		Instance = this;
	}

	public void Hide() {
		// Hiding moves the object 10000 units to the left instead of deactivating it.
		transform.localPosition = new Vector3(-10000, 0, 0);
	}

	public void Show() {
		transform.localPosition = Vector3.zero;
	}
}
