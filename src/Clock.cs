using UnityEngine;

/// <summary>
/// Tracks game time, turns the clock hands and loads the win scene after daysToWin days.
/// </summary>
public class Clock : MonoBehaviour
{
    public GameObject shortArrow;
    public GameObject longArrow;

    //the current minutes
    int currentMinutes;
    int currentHours;
    int currentDays;

    [SerializeField] private int startHour;
    [SerializeField] private int daysToWin;

    public static Clock Instance;

    private void Awake()
    {
        if(Instance != null)
        {
            Debug.LogError("Can only have one clock in the scene");
            return;
        }

        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Starting hour goes through AddTime so the hands and day counter are drawn once.
        AddTime(0, startHour, 0);
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    //when you need the time to change, call this function
    //example:
    //AddTime(0,2,0) this will add 2 hours
    //AddTime(25,0,0) this will add 0 days, 0 hours, and 25 minutes
    //AddTime(10,0,1) this will add 1 day, 0 hours, and 10 minutes
    public void AddTime(int minutes, int hours, int days)
    {
        currentMinutes += minutes;
        currentHours += hours;
        currentDays += days;

        // Carries overflow upward; e.g. 130 minutes becomes 2 hours 10 minutes. Minutes are
        // carried before hours so their spill-over reaches days.
        if (currentMinutes >= 60)
        {
            int changeMinutes = Mathf.FloorToInt(currentMinutes / 60f);
            currentHours += changeMinutes;
            currentMinutes -= changeMinutes * 60;
        }

        if (currentHours >= 24)
        {
            int changeHours = Mathf.FloorToInt(currentHours / 24f);
            currentDays += changeHours;
            currentHours -= changeHours * 24;
        }

        // Checked on every AddTime, so one long action can cross the last day and win.
        if (currentDays >= daysToWin)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("WinScene");
        }

        UpdateClock();
    }


    //when time changes, call this function to update the rotation of the clock
    void UpdateClock()
    {
        (float longRotation, float shortRotation) = TimeToAngles(currentMinutes, currentHours);

        longArrow.transform.rotation = Quaternion.AngleAxis(longRotation, Vector3.back);
        shortArrow.transform.rotation = Quaternion.AngleAxis(shortRotation, Vector3.back);

        // Looks the DayCounter up on every call; one must exist in the scene.
        FindObjectOfType<DayCounter>().SetDay(currentDays);
    }


    //calculates the rotation of the hands
    (float, float) TimeToAngles(int minutes, int hours)
    {
        // Minute hand turns 6 degrees per minute; the hour hand adds 30 per hour plus half a
        // degree per minute, so 3:30 gives 180 and 105.
        float minuteRot = minutes * 360f / 60;

        float hourRot = (hours % 12) * 360f / 12f + minuteRot / 12;

        return (minuteRot, hourRot);
    }
}
