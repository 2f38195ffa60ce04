/*
 * Keeps the list of card objects in the hand and lays out one page of them in a row, parking the
 * rest far away. The scroll buttons show only when an earlier or later page exists. TryAddCard and
 * TryRemoveCard change only the list, so callers run PlaceCards afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HandSystem : MonoBehaviour
{
    [SerializeField] private List<ScriptableCard> debugStartingHand;
    [SerializeField] private bool debugHand = false;
    [SerializeField] private GameObject scrollButtonLeft;
    [SerializeField] private GameObject scrollButtonRight;

    private List<CardTemplate> hand = new List<CardTemplate>();

    /// <summary>
    /// Upper bound for TryAddCard; once the hand holds this many cards, further cards are refused.
    /// </summary>
    [SerializeField] private int handSize = 1000;
    [SerializeField] private Vector2 handLeftOffset = new Vector2(-3, 0);
    [SerializeField] private float distanceBetweenCards = 1;

    private int page = 0;


    /// <summary>
    /// Number of cards shown per page.
    /// </summary>
    public int maxCardsInHand = 4;

    // Start is called before the first frame update
    void Start()
    {
        // With debugHand on, the configured assets replace the hand with freshly built cards.
        if (debugHand)
            hand = debugStartingHand.Select(c => CardManager.CreateCard(c)).ToList();
        PlaceCards();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The out parameter hands back the hand's own list, so changes made through it change the
    /// hand.
    /// </summary>
    public bool TryAddCard(CardTemplate card, out List<CardTemplate> currHand)
    {
        currHand = hand;
        if (hand.Count + 1 > handSize)
        {
            return false;
        }

        hand.Add(card);
        currHand = hand;
        return true;
    }

    public bool TryRemoveCard(CardTemplate card, out List<CardTemplate> currHand)
    {
        currHand = hand;
        if (hand.Count < 0)
        {
            return false;
        }
        int index = hand.IndexOf(card);

        // A card that is not in the hand returns false and leaves the list unchanged.
        if (index < 0)
        {
            return false;
        }

        hand.RemoveAt(index);
        currHand = hand;
        return true;
    }

    public List<CardTemplate> GetHand => hand;

    public void PlaceCards()
    {

        foreach (var card in hand)
        {
            // Every card is first moved to x = 1000, so cards not on the current page are parked
            // far to the right; the loop then places only this page.
            card.transform.position = Vector2.right * 1000;
        }

        Vector2 pos = handLeftOffset + (Vector2)transform.position;

        int startIndex = page * maxCardsInHand;

        // Page p covers indexes p*max to (p+1)*max-1. With max 4, page 1 places indexes 4 to 7,
        // each distanceBetweenCards apart from the left anchor.
        for (int i = startIndex; hand.Count > i; i++)
        {
            if (i > (page + 1) * maxCardsInHand - 1)
            {
                break;
            }

            Vector2 offset = Vector2.right * distanceBetweenCards * (i - startIndex);
            hand[i].transform.position = pos + offset;
        }

        scrollButtonLeft.SetActive(page != 0);
        // The right button shows only if cards remain after this page; with 9 cards on page 1, 4 +
        // 4 < 9 shows it.
        scrollButtonRight.SetActive(startIndex + maxCardsInHand < hand.Count);
    }

    public void Scroll(int direction)
    {
        // The page moves by direction and the hand is laid out again at once.
        page += direction;
        PlaceCards();
    }
}
