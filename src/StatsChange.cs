/*
 * One action's effect: changes to the four stats, the time it takes in separate parts, and a line
 * of log text.
 */
using System;

[Serializable]
public struct StatsChange
{
    public int HungerChange;
    public int EnergyChange;
    public int TemperatureChange;
    public int BuildingChange;
    public int Minutes;
    public int Hours;
    public int Days;
    public string TextboxText;
}
