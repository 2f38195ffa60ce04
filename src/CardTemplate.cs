/*
 * Binds a card asset to its on-screen object, showing its sprite and title. While the card is
 * dragged over a drop area, it also shows a panel with how long the chosen action takes. ShowTime
 * and HideTime switch the time text's parent object on and off, so that text must sit inside a
 * panel object of its own.
 */
using TMPro;
using UnityEngine;

public class CardTemplate : MonoBehaviour
{
    [SerializeField] private SpriteRenderer renderer;
    public ScriptableCard scriptableCard;
    public TMP_Text text;
    public TMP_Text titleText;

    /// <summary>
    /// The title comes from the asset's object name, not from its cardName field.
    /// </summary>
    public void UpdateValues(ScriptableCard card)
    {
        renderer.sprite = card.image;
        scriptableCard = card;
        titleText.text = card.name;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start applies the values again, so a card given its asset in the Inspector shows it
        // without a call to UpdateValues.
        UpdateValues(scriptableCard);
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    public void ShowTime(Action action)
    {
        // Only Fortify puts "with" between the action name and the card name.
        string actionWith = action == Action.Fortify ? "with" : "";
        string result = action.ToString() + " " + actionWith + " " + scriptableCard.name + "\n";
        int min = 0;
        int hour = 0;
        int days = 0;
        // Sleep and Scavenge match no case, so all three parts stay zero and only the heading line
        // is shown.
        switch (action)
        {
            case Action.Burn:
                min = scriptableCard.burnAction.Minutes;
                hour = scriptableCard.burnAction.Hours;
                days = scriptableCard.burnAction.Days;
                break;
            case Action.Eat:
                min = scriptableCard.eatAction.Minutes;
                hour = scriptableCard.eatAction.Hours;
                days = scriptableCard.eatAction.Days;
                break;
            case Action.Fortify:
                min = scriptableCard.fortifyAction.Minutes;
                hour = scriptableCard.fortifyAction.Hours;
                days = scriptableCard.fortifyAction.Days;
                break;
        }

        // Zero parts are left out and a value of 1 drops the plural s. For example, 30 minutes, 1
        // hour and 0 days gives "30 minutes\n1 hour\n", always in the order minutes, hours, days.
        if (min != 0)
        {
            string minSuffix = min != 1 ? "s" : "";
            result += $"{min} minute{minSuffix}\n";
        }
        if (hour != 0)
        {
            string hourSuffix = hour != 1 ? "s" : "";
            result += $"{hour} hour{hourSuffix}\n";
        }
        if (days != 0)
        {
            string daySuffix = days != 1 ? "s" : "";
            result += $"{days} day{daySuffix}\n";
        }

        text.text = result;

        text.transform.parent.gameObject.SetActive(true);
    }

    public void HideTime()
    {
        text.transform.parent.gameObject.SetActive(false);
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
