/*
 * Clicking this object scavenges. It spawns a random number of random cards from the pool and adds
 * them to the hand, then lays out the hand again. Finally it plays a sound and applies the
 * scavenge stat change and time cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScavengeSystem : MonoBehaviour
{
    [SerializeField] private float soundVolume;
    [SerializeField] private AudioClip clip;
    [SerializeField] private List<ScriptableCard> possibleCards;
    [SerializeField] private GameObject cardTemplate;
    [SerializeField] private HandSystem handSystem;
    [SerializeField] private int minCardAmount;
    [SerializeField] private int maxCardAmount;
    [SerializeField] private StatsChange statsChange;
    /// <summary>
    /// Counts every card spawned so far, moving each new card's spawn point one unit further right.
    /// </summary>
    private int cardsSpawned;
    public Vector2 testStartPosition;

    // Start is called before the first frame update
    void Start()
    {
    }

    private CardTemplate CreateCard()
    {
        // The integer Random.Range excludes its maximum, so this picks any valid index of
        // possibleCards.
        int cardIndex = Random.Range(0, possibleCards.Count);
        var obj = Instantiate(cardTemplate, testStartPosition + Vector2.right * (cardsSpawned + 1), Quaternion.identity);
        var template = obj.GetComponent<CardTemplate>();
        template.UpdateValues(possibleCards[cardIndex]);
        cardsSpawned++;

        return template;
    }

    private void Scavenge()
    {
        // The maximum is excluded here too, so with 1 and 4 this spawns 1 to 3 cards.
        int cardAmount = Random.Range(minCardAmount, maxCardAmount);
        for (int i = 0; i < cardAmount; i++)
        {
            handSystem.TryAddCard(CreateCard(), out _);
        }

        handSystem.PlaceCards();

        SoundManager.PlayOneShot(clip, soundVolume);
        PlayerManager.Instance.ApplyStatsChange(statsChange, Action.Scavenge);

    }

    private void OnMouseDown() => Scavenge();

    // Update is called once per frame
    void Update()
    {
    }
}
