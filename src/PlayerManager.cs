/*
 * Holds the survival stats, applies each action's stat and time changes, and loads the death scene
 * when any stat reaches zero. Actions come through DoAction from dropped cards, or straight into
 * ApplyStatsChange from sleeping and scavenging. Each one changes the stats, advances the shared
 * Clock and adds a line to the TextBox. DeathReason and DeathAction are static, so they outlive
 * the scene load and the death screen can read them.
 */
using UnityEngine;

/// <summary>
/// These values also serve as death reasons: Burn for cold, Eat for hunger, Fortify for the cabin
/// and Sleep for energy.
/// </summary>
public enum Action
{
    Burn,
    Eat,
    Fortify,
    Sleep,
    Scavenge
}

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Each capacity caps its stat and is the full value of its progress bar.
    /// </summary>
    [SerializeField] private float temperatureCapacity;
    [SerializeField] private float hungerCapacity;
    [SerializeField] private float energyCapacity;
    [SerializeField] private float buildingHealthCapacity;

    [SerializeField] private float startTemperature;
    [SerializeField] private float startHunger;
    [SerializeField] private float startEnergy;
    [SerializeField] private float startBuildingHealth;


    [SerializeField] private Progressbar temperatureProgressbar;
    [SerializeField] private Progressbar hungerProgressbar;
    [SerializeField] private Progressbar energyProgressbar;
    [SerializeField] private Progressbar buildingHealthProgressbar;


    public float CurrentTemperature { get; private set; }
    public float CurrentHunger { get; private set; }
    public float CurrentEnergy { get; private set; }
    public float CurrentBuildingHealth { get; private set; }

    /// <summary>
    /// Temperature and hunger drain for every minute an action takes; energy and building health
    /// have no drain.
    /// </summary>
    [SerializeField] private float temperatureFallPerMinute;
    [SerializeField] private float hungerFallPerMinute;

    public static PlayerManager Instance;

    public static Action DeathReason;
    public static Action DeathAction;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Only one player manager can exist");
            return;
        }

        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        CurrentTemperature = startTemperature;
        CurrentHunger = startHunger;
        CurrentEnergy = startEnergy;
        CurrentBuildingHealth = startBuildingHealth;

        temperatureProgressbar.UpdateProgressBar(CurrentTemperature, temperatureCapacity);
        hungerProgressbar.UpdateProgressBar(CurrentHunger, hungerCapacity);
        energyProgressbar.UpdateProgressBar(CurrentEnergy, energyCapacity);
        buildingHealthProgressbar.UpdateProgressBar(CurrentBuildingHealth, buildingHealthCapacity);
    }

    /// <summary>
    /// Positive values raise the stat and negative ones lower it. Die only requests the scene load
    /// and returns, so the cap and the bar update below still run. The value is capped at capacity
    /// but has no lower bound.
    /// </summary>
    public void ModifyTemperature(float temperature)
    {
        CurrentTemperature += temperature;
        if (CurrentTemperature <= 0)
        {
            DeathReason = Action.Burn;
            Die();
        }

        if (CurrentTemperature > temperatureCapacity)
        {
            CurrentTemperature = temperatureCapacity;
        }

        temperatureProgressbar.UpdateProgressBar(CurrentTemperature, temperatureCapacity);
    }
    /// <summary>
    /// Reaching zero hunger records Eat as the reason.
    /// </summary>
    public void ModifyHunger(float hunger)
    {
        CurrentHunger += hunger;
        if (CurrentHunger <= 0)
        {
            DeathReason = Action.Eat;
            Die();
        }

        if (CurrentHunger > hungerCapacity)
        {
            CurrentHunger = hungerCapacity;
        }

        hungerProgressbar.UpdateProgressBar(CurrentHunger, hungerCapacity);
    }
    /// <summary>
    /// Reaching zero energy records Sleep as the reason.
    /// </summary>
    public void ModifyEnergy(float energy)
    {
        CurrentEnergy += energy;
        if (CurrentEnergy <= 0)
        {
            DeathReason = Action.Sleep;
            Die();
        }

        if (CurrentEnergy > energyCapacity)
        {
            CurrentEnergy = energyCapacity;
        }

        energyProgressbar.UpdateProgressBar(CurrentEnergy, energyCapacity);
    }
    /// <summary>
    /// Reaching zero building health records Fortify as the reason.
    /// </summary>
    public void ModifyBuildingHealth(float buildingHealth)
    {
        CurrentBuildingHealth += buildingHealth;
        if (CurrentBuildingHealth <= 0)
        {
            DeathReason = Action.Fortify;
            Die();
        }

        if (CurrentBuildingHealth > buildingHealthCapacity)
        {
            CurrentBuildingHealth = buildingHealthCapacity;
        }

        buildingHealthProgressbar.UpdateProgressBar(CurrentBuildingHealth, buildingHealthCapacity);
    }

    public void Die()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("DeathScene");
    }

    public void ApplyStatsChange(StatsChange change, Action action)
    {
        // Converts the action's duration into minutes for the drains: 1 day, 2 hours and 30
        // minutes gives 30 + (24 + 2) * 60 = 1590.
        int totalMinutes = change.Minutes + ((change.Days * 24 + change.Hours) * 60);
        // Set before the stats change, because any of the modifiers below can trigger death.
        DeathAction = action;
        // If several stats reach zero, the last one modified sets DeathReason. Temperature is
        // applied last, so if hunger and temperature both run out the screen says "froze to
        // death".
        ModifyBuildingHealth(change.BuildingChange);
        // The gain and the drain are combined: a hunger change of 10 over 60 minutes with a drain
        // of 0.1 per minute gives 10 - 6 = +4.
        ModifyHunger(change.HungerChange - totalMinutes * hungerFallPerMinute);
        ModifyEnergy(change.EnergyChange);
        ModifyTemperature(change.TemperatureChange - totalMinutes * temperatureFallPerMinute);

        // The clock gets the raw parts and carries any overflow itself.
        Clock.Instance.AddTime(change.Minutes, change.Hours, change.Days);

        // The action's text goes to the top of the log.
        TextBox.Instance.AddText(change.TextboxText);
    }

    /// <summary>
    /// Sleep and Scavenge do nothing here; those actions reach ApplyStatsChange directly.
    /// </summary>
    public void DoAction(Action action, ScriptableCard card)
    {
        switch (action)
        {
            case Action.Burn:
                ApplyStatsChange(card.burnAction, action);
                break;
            case Action.Eat:
                ApplyStatsChange(card.eatAction, action);
                break;
            case Action.Fortify:
                ApplyStatsChange(card.fortifyAction, action);
                break;
            default:
                break;
        }
    }
}
