/*
 * On Awake, asks CardsFactory for a card for each configured key and mounts it under that entry's
 * parent object, with a reset local transform and the parent's layer. Every card the factory
 * returns is kept in paytableCards, even when the parent is missing. If the factory instance is
 * null, nothing is created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provides access to <see cref="Card"/> classes, and place cards to transforms related to card key.
/// </summary>
/// <remarks>
/// Warning: check out Card.cs file.
/// Note: support component for <see cref="Card"/> class.
/// </remarks>
public class CardsContainer : MonoBehaviour
{
    [SerializeField]
    protected CardPrefabInformation[] cards;

    private readonly List<Card> paytableCards = new List<Card>();


    protected void Awake()
    {
        CreateCards();
    }


    private void CreateCards()
    {
        var factory = CardsFactory.Instance;

        if (factory != null)
        {
            foreach (var cardInformation in cards)
            {
                var card = factory.GetCardByKey(cardInformation.key);

                if (card != null)
                {
                    var cardGameObject = card.gameObject;
                    var parentObject = cardInformation.card;

                    if (cardGameObject != null && parentObject != null)
                    {
                        var cachedTransform = card.CachedTransform;
                        cachedTransform.parent = parentObject.transform;
                        cachedTransform.localPosition = Vector3.zero;
                        cachedTransform.localRotation = Quaternion.identity;
                        cachedTransform.localScale = Vector3.one;
                        cardGameObject.layer = parentObject.layer;
                        // The layer is also applied to every child, so the whole card renders with
                        // the camera that draws the parent.
                        NGUITools.SetChildLayer(cachedTransform, parentObject.layer);
                    }

                    paytableCards.Add(card);
                }
            }
        }
    }
}
