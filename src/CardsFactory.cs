/*
 * Gets card instances from a shared Pool constructed with 512, picking prefabs by integer key or
 * at random. The last factory to run Awake is exposed as Instance.
 */
using System;
using UnityEngine;

[Serializable]
public class CardPrefabInformation {
	public GameObject card;
	public int key;
}

public class CardsFactory : MonoBehaviour {
	public CardPrefabInformation[] cards;
	private Pool<Card> pool;

	public static CardsFactory Instance { get; private set; }

	protected void Awake() {
		pool = new Pool<Card>(512);
		Instance = this;
	}

	public Card CopyCard(Card card) {
		// The copy is made from the prefab recorded on the card, not from the card instance.
		return pool.GetObject(card.Prefab, null);
	}

	public Card GetCardByKey(int key) {
		// Returns the first entry whose key matches, so with duplicate keys the earliest entry
		// wins. An unknown key logs a warning and yields null.
		foreach(var info in cards) {
			if(info.key == key) {
				var prefab = info.card;
				return pool.GetObject(prefab, null);
			}
		}

		Debug.LogWarning("Couldn't find card with key " + key);
		return null;
	}

	public Card GetRandomCard() {
		var info = MathUtility.SelectRandomValue(cards);
		return pool.GetObject(info.card, null);
	}
}
