/*
 * Shows the clock's zero-based day count as a one-based label, so day 0 reads "Day 1".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DayCounter : MonoBehaviour
{
    TMP_Text text;
    private void Awake()
    {
        Debug.Log("DayCounter");
        text = GetComponent<TMP_Text>();
    }

    public void SetDay(int day)
    {
        text.text = $"Day {day + 1}";
    }
}
