using UnityEngine;

/// <summary>
/// Data asset for one card; each action has its own stat and time change.
/// </summary>
[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Card", order = 1)]
public class ScriptableCard : ScriptableObject
{
    public Sprite image;
    /// <summary>
    /// Titles use the asset's name, not cardName.
    /// </summary>
    public string cardName;

    public StatsChange fortifyAction;
    public StatsChange eatAction;
    public StatsChange burnAction;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
