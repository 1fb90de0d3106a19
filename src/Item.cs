/*
 * Shop item data whose name, description and usage text are each looked up by localizationCode,
 * with "_description" or "_how_to" appended for the last two.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
    public string localizationCode;

    public Sprite icon;
    public int price;
    public float discount;
    public bool limitedTime;
    public int numberBought;

    public string name()
    {
        return Localization.Get(localizationCode);
    }

    public string description()
    {
        return Localization.Get(localizationCode + "_description");
    }

    public string howToUseIt()
    {
        return Localization.Get(localizationCode + "_how_to");
    }
}
