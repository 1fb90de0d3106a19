/*
 * Shop entry for energy: amount, price, limit flags and localized text looked up by
 * localizationCode.
 */
using UnityEngine;

[System.Serializable]
public class EnergyItem
{
    public string localizationCode;

    public int energyAmount;
    public float price;
    public bool maxEnergy;
    public int maxAmount;

    public EnergyItem(int energyAmount, int price, bool maxEnergy, int maxAmount, string name)
    {
        this.energyAmount = energyAmount;
        this.price = price;
        this.maxEnergy = maxEnergy;
        this.maxAmount = maxAmount;
    }

    public string name()
    {
        return Localization.Get(localizationCode);
    }

    public string description()
    {
        // The "_description" text is used as a format string, with energyAmount filling its {0}
        // slot.
        return string.Format(Localization.Get(localizationCode + "_description"), energyAmount);
    }
}
