/*
 * A singleton holding the item, gold item and energy item arrays, plus a static mystery egg price.
 * The GoldItem constructor stores only its product argument.
 */
using UnityEngine;

public class ItemData : MonoBehaviour {

	public enum itemName
	{
		slowTime,
		freezePongo,
	}

	public Item[] ItemLibrary;
	public GoldItem[] GoldItemLibrary;
	public EnergyItem[] EnergyItemLibrary;
	public static int mysteryEggPrice = 1000;

	public static ItemData Instance;

	void Awake()
	{
		Instance = this;
	}
}

[System.Serializable]
public struct GoldItem
{
	public IAPManager.productName product;

	public GoldItem(int goldAmount, int price, IAPManager.productName product)
	{
		this.product = product;
	}
}
