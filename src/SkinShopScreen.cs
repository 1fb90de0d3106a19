/*
 * Skin shop screen that lists skins, lets the player inspect one skin or the random option, commit
 * it as the active choice, and buy a random skin. Show refreshes the header and price, fills
 * skinItens from PlayerData.boughtSkins, restores either the saved skin or random mode, commits it
 * through SelectSkin, then reveals the items one by one. SetCurrentSkin and SetRandom only move
 * the PongoInspect marker and fill the labels. SelectSkin moves the PongoSelect marker and saves
 * the choice to PlayerData. The randomSelected flag decides which branch SelectSkin takes, and
 * previousSelectedSkin tells it which item to deselect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkinShopScreen : MonoBehaviour, IScreen
{
    public GameObject SkinPrefab;
    public UIGrid[] SkinGrid;
    public List<SkinItem> skinItens;
	/// <summary>
	/// Item for the random option; it is kept outside skinItens and has no skin index.
	/// </summary>
	public SkinItem RandomSkinItem;

    /// <summary>
    /// Index of the item currently marked selected; SelectSkin deselects it before marking the new
    /// one.
    /// </summary>
    private int previousSelectedSkin;
    /// <summary>
    /// Index of the inspected skin, used both as the skinItens index and as the skin id in
    /// PlayerData and localization keys.
    /// </summary>
    public int currentSkinIndex;
    public int selectedPongoIndex;

	public static SkinShopScreen Instance;

	public PongoSelect[] pongoSelects;
	public GameObject buyButton;
	public GameObject soldOut;
	public GameObject selectButton;
	public GameObject selectedLabel;
	public GameObject ShopScreenGUI;
	public UILabel skinNumber;
	public UILabel skinName;
	public UILabel skinDescription;
	public Transform PongoSelect;
	public Transform PongoInspect;
	public Transform RandomPongo;
	public UILabel priceLabel;

	/// <summary>
	/// True while the random option is the inspected entry; SelectSkin reads it to choose between a
	/// skin and random mode.
	/// </summary>
	bool randomSelected;

	void Awake()
	{
		// Static access point; whichever instance awakens last wins.
		Instance = this;
	}

    void Start()
    {
        
    }

    /// <summary>
    /// Item 0 always shows skin 0, and item k shows skin k. For example, with boughtSkins.Length 5,
    /// skinsAmount is 4, items 1 to 4 are activated with skins 1 to 4 and named " #0" to " #3", and
    /// items 5 and up are hidden.
    /// </summary>
    private void ListAllSkins()
    {
		skinItens[0].gameObject.name = " #" + -1;
		skinItens[0].AssignSkin(0);

        int skinsAmount = PlayerData.Instance.boughtSkins.Length - 1;

        for (int i = 0; i < skinsAmount; i++)
        {
			// Skips skins that have no matching item when skinItens is shorter than boughtSkins.
			if (i+1 < skinItens.Count)
			{
					skinItens[i+1].gameObject.SetActive(true);
			skinItens[i+1].gameObject.name = " #" + i;

			skinItens[i+1].AssignSkin(i+1);
			}
        }

		// Hides every item past the last listed skin; loop index i hides item i+1.
		for (int i = skinsAmount; i < skinItens.Count-1; i++)
		{
			skinItens[i+1].gameObject.SetActive(false);
		}

        // Lays the grids out again after items were activated or hidden.
        for (int i = 0; i < SkinGrid.Length; i++)
        {
            SkinGrid[i].Reposition();
        }

		// Default inspected skin; Show overwrites it through SetCurrentSkin unless random mode is
		// saved.
		currentSkinIndex = 1;
    }

	public void Show()
	{
		Header.Instance.Show();
		Header.Instance.SetCurrentLocation(Header.location.skin);

		priceLabel.text = GetPrice() + "";

		ShopScreenGUI.SetActive(true);

		AudioManager.Instance.PlayMusic(AudioManager.Music.Main);

		gameObject.SetActive(true);

		// Listing must run before SetCurrentSkin, which reads the item positions and selected
		// flags.
		ListAllSkins();

		if (!PlayerData.Instance.randomPongo)
		{
		  randomSelected = false;
		  SetCurrentSkin(PlayerData.Instance.pongoCurrentSkin);
		}
		else
		{
			randomSelected = true;

		  SetRandom();
		}

		// Commits the restored choice, which deselects the item from the previous visit and saves
		// PlayerData again.
		SelectSkin();

		previousSelectedSkin = currentSkinIndex;

		StartCoroutine(ShowSkins());
	}

	/// <summary>
	/// Collects the active items plus the random item, then every 0.1 seconds reveals one picked at
	/// random and removes it, so each is shown exactly once; six items take 0.6 seconds.
	/// </summary>
	IEnumerator ShowSkins()
	{
		List<SkinItem> skinsToShow = new List<SkinItem>();

		for (int i = 0; i < skinItens.Count; i++)
		{
			if (skinItens[i].gameObject.activeInHierarchy)
				skinsToShow.Add(skinItens[i]);
		}

		skinsToShow.Add(RandomSkinItem);

		int random = 0;

		while(skinsToShow.Count > 0)
		{
		  yield return new WaitForSeconds(0.1f);

		  // The integer overload excludes the upper bound, so the pick is always a valid index.
		  random = Random.Range(0, skinsToShow.Count);

		  skinsToShow[random].Show();
		  skinsToShow.RemoveAt(random);
		}
	}

	public void Hide()
	{
		ShopScreenGUI.SetActive(false);

		gameObject.SetActive(false);

		Header.Instance.Hide();
	}

	public void BackToMainMenu()
	{
	  // Goes to the level select screen.
	  ScreenManager.Instance.Show(ScreenManager.ScreenIndex.levelSelect);
	}

	/// <summary>
	/// Only inspects the random option; nothing is saved until SelectSkin. The select button
	/// appears only if random mode is not already the saved choice.
	/// </summary>
	public void SetRandom()
	{
		AudioManager.Instance.PlaySound("Ooof2");

	  randomSelected = true;

		PongoInspect.position = RandomPongo.position;
		PongoInspect.transform.parent = RandomPongo;

	  skinNumber.text = "#--";
	  skinName.text = Localization.Get("skin_random_name");
	  skinDescription.text = Localization.Get("skin_random_description");

	  selectButton.gameObject.SetActive(!PlayerData.Instance.randomPongo);
	  selectedLabel.gameObject.SetActive(PlayerData.Instance.randomPongo);

        UnityEngine.Analytics.Analytics.CustomEvent("Random selected", new Dictionary<string, object>());

	}

	/// <summary>
	/// skinID must be a valid index into both skinItens and boughtSkins.
	/// </summary>
	public void SetCurrentSkin(int skinID)
	{
		AudioManager.Instance.PlaySound("Ooof2");

		randomSelected = false;

	  currentSkinIndex = skinID;

		PongoInspect.position = skinItens[currentSkinIndex].transform.position;
			PongoInspect.transform.parent = skinItens[currentSkinIndex].transform;

	  skinNumber.text = "#" + currentSkinIndex;
	  skinName.text = Localization.Get("skin" + currentSkinIndex + "_name");

	  if (PlayerData.Instance.boughtSkins[skinID])
      skinDescription.text = Localization.Get("skin" + currentSkinIndex +"_description");
		else
    {
      // Locked odd ids ask for a clear and even ids ask for all stars: id 5 gives (5+1)/2 = 3, id
      // 4 gives 4/2 = 2.
      if (skinID % 2 != 0)
      {
        int resgate = (skinID+1)/2;
        skinDescription.text = string.Format(Localization.Get("clear_to_rescue"), resgate);
      }
      else
      {
        int resgate = skinID / 2;
        skinDescription.text = string.Format(Localization.Get("allStars_to_rescue"), resgate);
      }
    }

	  // Select is offered only for an owned skin that is not already selected.
	  selectButton.gameObject.SetActive(!skinItens[currentSkinIndex].selected && PlayerData.Instance.boughtSkins[currentSkinIndex]);
	  selectedLabel.gameObject.SetActive(skinItens[currentSkinIndex].selected);
	}

	public void SelectSkin()
	{
		AudioManager.Instance.PlaySound("Yipee1");
		// Runs in both branches, so the old item is cleared even when switching to random mode.
		skinItens[previousSelectedSkin].Deselect();
	  previousSelectedSkin = currentSkinIndex;

		if (!randomSelected)
		{
		  PlayerData.Instance.randomPongo = false;
		  skinItens[currentSkinIndex].Select();

		  PlayerData.Instance.pongoCurrentSkin = currentSkinIndex;
		  PlayerData.Instance.Save();
			PongoSelect.position = skinItens[currentSkinIndex].transform.position;

			PongoSelect.parent = skinItens[currentSkinIndex].transform;
		}
		else
		{
			PongoSelect.position = RandomPongo.position;
			PongoSelect.parent = RandomPongo;
			// In random mode no skin item stays marked, so the inspected item is cleared too.
			skinItens[currentSkinIndex].Deselect();

			PlayerData.Instance.randomPongo = true;
			PlayerData.Instance.Save();

		  RandomSkinItem.Select();
		}

	  // After committing, the choice is already active, so only the "selected" label is shown.
	  selectButton.gameObject.SetActive(false);
	  selectedLabel.gameObject.SetActive(true);
	}

    private int GetPrice()
    {
        return ItemData.mysteryEggPrice;
    }

	/// <summary>
	/// The money check comes first; with enough gold but no skins left to buy, nothing happens.
	/// </summary>
	public void BuySkin()
	{
		if (PlayerData.Instance.GetMoney() < GetPrice())
		{
			PlayerData.Instance.NotEnoughGold();
		}
		else if (PlayerData.Instance.AreThereSkinsLeftToBuy())
		{
			PlayerData.Instance.AlterMoney(-GetPrice());
			Header.Instance.UpdatePlayerMoneyLabel();

			// BuyRandomSkin returns the index of the new skin, which is logged and passed to the
			// new-skin screen.
			int index = PlayerData.Instance.BuyRandomSkin();

			#region Analytics
            UnityEngine.Analytics.Analytics.CustomEvent("Buy Skin", new Dictionary<string, object>()
            {
                { "skin id ", index },
            });
			#endregion

			ScreenManager.Instance.Show(ScreenManager.ScreenIndex.newSkin);
			ScreenManager.Instance.newSkinScreen.Assign(index);
		}
	}
}
