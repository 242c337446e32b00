/*
 * Initialises LeanTween in Awake, then in Start reads every manager's Singleton Instance, so each
 * manager is found or created up front rather than on its first use during play.
 */
using UnityEngine;

public class GeneralSetUp : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		// Awake runs before any Start, so tweening is set up before other scripts' Start methods
		// use it.
		LeanTween.init();
	}

	// Use this for initialization
	void Start () 
	{
		//Solicitar singletons
		BlotManager tmpBlotManager = Singleton<BlotManager>.Instance;
		// Only the side effect of reading Instance matters; the locals are not used.
		BombManager tmpBombManager = Singleton<BombManager>.Instance;
		BonusManager tmpBonusManager = Singleton<BonusManager>.Instance;
		ComboManager tmpComboManager = Singleton<ComboManager>.Instance;
		DoublerManager tmpDoublerManager = Singleton<DoublerManager>.Instance;
		FreezeManager tmpFreezeManager = Singleton<FreezeManager>.Instance;
		FruitManager tmpFruitManager = Singleton<FruitManager>.Instance;
		RageManager tmpRageManager = Singleton<RageManager>.Instance;
		ScoreManager tmpScoreManager = Singleton<ScoreManager>.Instance;
	}
}
