/*
 * Builds the death screen's sentence from two statics that PlayerManager set before loading this
 * scene. One names the stat that ran out, the other the action that was under way.
 */
using TMPro;
using UnityEngine;

public class DeathReasonUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI uiText;
    // Start is called before the first frame update
    void Start()
    {
        var reason = PlayerManager.DeathReason;
        var action = PlayerManager.DeathAction;
        // Fortify appends "r cabin fell apart" to "You" to make "Your cabin fell apart"; the other
        // reasons add a space and a verb.
        var text = "You";
        switch (reason)
        {
            case Action.Burn:
                text += " froze to death";
                break;
            case Action.Eat:
                text += " died of hunger";
                break;
            case Action.Fortify:
                text += "r cabin fell apart";
                break;
            case Action.Sleep:
                text += " fell asleep and died";
                break;
        }

        text += " while ";

        // DeathAction is set on every ApplyStatsChange, so it names the last action applied. That
        // can be Scavenge, which DeathReason never takes, giving for example "You died of hunger
        // while scavenging".
        switch (action)
        {
            case Action.Burn:
                text += "feeding your fire";
                break;
            case Action.Eat:
                text += "eating";
                break;
            case Action.Fortify:
                text += "fortifying your building";
                break;
            case Action.Sleep:
                text += "sleeping";
                break;
            case Action.Scavenge:
                text += "scavenging";
                break;
        }

        uiText.text = text;

    }
}
