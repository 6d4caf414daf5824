/*
 * Holds the items with their prices and purchase flags, and mirrors purchases and the selected
 * index in PlayerPrefs. Awake only sets flags from stored 1s and never clears one, so an item set
 * as purchased before waking stays owned; items must be assigned before Awake. unlockItemAtIndex
 * spends UserStatsManger.coins.
 */
using UnityEngine;

[System.Serializable]
public class UHInGameItem
{
	public int itemPrice;
	public bool purchased;
}

public class UHInGameItemsManager : MonoBehaviour {
	public static UHInGameItemsManager instance;
	public UHInGameItem[] items;

	public int selectedItem{
		get{ return PlayerPrefs.GetInt("UHSWBASE_SELECTED_ITEM", 0);}
		set{ PlayerPrefs.SetInt("UHSWBASE_SELECTED_ITEM", value);}
	}

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
		for(int i = 0; i < items.Length; i++){
			if(PlayerPrefs.GetInt("UHSWBASE_ITEM_PURCHASED_" + i) == 1){
				items[i].purchased = true;
			}
		}
	}

	// An item already bought costs nothing; otherwise its price comes from the coins, if they cover it.
	public bool unlockItemAtIndex(int index){
		if(items[index].purchased){
			return true;
		}
		if(UserStatsManger.coins < items[index].itemPrice){
			return false;
		}
		UserStatsManger.coins -= items[index].itemPrice;
		items[index].purchased = true;
		PlayerPrefs.SetInt("UHSWBASE_ITEM_PURCHASED_" + index, 1);
		return true;
	}
}
