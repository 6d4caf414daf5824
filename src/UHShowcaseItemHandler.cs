/*
 * Drives one element of the item showcase against the shared display index. The button types
 * (next, previous, buy, select) play a click sound and act on each click, and every other type
 * refreshes every 0.01 s. Display spawns the item's prefab under this object, and the price and
 * lock widgets read the item list. Next and previous step the index, buy attempts a purchase, and
 * select stores the item and may load a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UHShowcaseItemHandler : MonoBehaviour {		
	public UHShowcaseItemType type;
	public int itemIndex = 0;	
	public bool displayOnlyIfSelected = false;		
	public Text priceTextUI;	
	public bool wrapAround = false;
	public bool showIfLocked = true;
	public int notEnoughCoinsPopupIndex;
	public int gotoSceneIndex;
	public UHItemShowcaseManager showcaseManager;
	public UHInGameItemsManager ingameItemManager;	
	public GameObject Cam;
	private GameObject displayCache;	
	// Use this for initialization
	void Start () {
		if(showcaseManager == null){
			showcaseManager = Object.FindObjectOfType<UHItemShowcaseManager>();
		}
		
		if(ingameItemManager == null){
			ingameItemManager = Object.FindObjectOfType<UHInGameItemsManager>();
		}
		
		if(type == UHShowcaseItemType.NextButton 
		   || type == UHShowcaseItemType.PrevButton 
		   || type == UHShowcaseItemType.BuyButton 
		   || type == UHShowcaseItemType.SelectItemButton){
			GetComponent<Button>().onClick.AddListener(()=>{				
				UHAudioManager.instance.playButtonSFX();						
				updateItem();
			});
		}
		else{
            InvokeRepeating("updateItem", 0, 0.01f);
		}
	}
	
	void updateItem(){
		// -1 means follow the showcase's current index; Display ignores this and always uses
		// itemIndex.
		int displayIndex = itemIndex == -1 ? showcaseManager.displayIndex : itemIndex;		
			switch(type){
			case UHShowcaseItemType.Display:
				if(displayOnlyIfSelected){
					// With displayOnlyIfSelected, the prefab exists only while this item is
					// displayed: it is spawned once, moved onto the Player layer, and destroyed
					// when the display moves away.
					if(showcaseManager.displayIndex == itemIndex && displayCache == null){
						displayCache = Instantiate(showcaseManager.showcaseItems[itemIndex].showcasePrefab, transform.position, transform.rotation);
						changeObjectsLayer(displayCache);						
						displayCache.transform.parent = transform;
					}
					else if(showcaseManager.displayIndex != itemIndex && displayCache != null){
						Destroy(displayCache);
					}
				}else{
					// Without that flag, the prefab is spawned once and kept, and its layers are
					// left unchanged.
					if(displayCache == null){
						displayCache = Instantiate(showcaseManager.showcaseItems[itemIndex].showcasePrefab, transform.position, transform.rotation);
						displayCache.transform.parent = transform;
					}
				}
				break;
			case UHShowcaseItemType.PriceText:
				int priceCount = 0;
				if(itemIndex == -1){
					priceCount = ingameItemManager.items[showcaseManager.displayIndex].itemPrice;
				}else{
					priceCount = ingameItemManager.items[itemIndex].itemPrice;
				}
				GetComponent<Text>().text = string.Empty + priceCount;		
				break;
			case UHShowcaseItemType.UnlockedStatus:
										
				// Visible when the lock state matches showIfLocked: true shows the widget for
				// unpurchased items, false for purchased ones.
				bool currentLockedStatus = !ingameItemManager.items[displayIndex].purchased;
				bool visibility = false;
				
				if(currentLockedStatus == true){
					visibility = showIfLocked;
				}else{
					visibility = !showIfLocked;
				}
				gameObject.SetActive(visibility);
				break;
			case UHShowcaseItemType.NextButton:
				int nextIndex = showcaseManager.displayIndex + 1;
				if(wrapAround){
					// With 4 items, stepping past index 3 wraps to 0; without wrapping, the index
					// is clamped at 3.
					nextIndex = nextIndex >= showcaseManager.showcaseItems.Length ? 0 : nextIndex;
					nextIndex = nextIndex < 0 ? showcaseManager.showcaseItems.Length-1 : nextIndex;
				}else{
					nextIndex = Mathf.Clamp(nextIndex, 0, showcaseManager.showcaseItems.Length-1);
				}
				showcaseManager.displayIndex = nextIndex;				
				break;
			case UHShowcaseItemType.PrevButton:
				int prevIndex = showcaseManager.displayIndex - 1;
				if(wrapAround){
					prevIndex = prevIndex >= showcaseManager.showcaseItems.Length ? 0 : prevIndex;
					// Going back from 0 gives -1, which wraps to the last index, e.g. 3 of 4.
					prevIndex = prevIndex < 0 ? showcaseManager.showcaseItems.Length-1 : prevIndex;
				}else{
					prevIndex = Mathf.Clamp(prevIndex, 0, showcaseManager.showcaseItems.Length-1);
				}
					
				showcaseManager.displayIndex = prevIndex;			
				break;
			case UHShowcaseItemType.BuyButton:
				bool purchaseSuccessful = UHInGameItemsManager.instance.unlockItemAtIndex(displayIndex);
				// A failed unlock opens the popup at notEnoughCoinsPopupIndex.
				if(!purchaseSuccessful){
					UHGlobalCanvasManager.instance.showPopup(notEnoughCoinsPopupIndex);					
				}				
				break;
		case UHShowcaseItemType.SelectItemButton:			
			UHInGameItemsManager.instance.selectedItem = displayIndex;
			// A negative gotoSceneIndex stores the selection without changing scene.
			if(gotoSceneIndex >= 0){
				UHGlobalCanvasManager.instance.loadScene(gotoSceneIndex, true);	
			}					
			break;
			}
	}
	
	void changeObjectsLayer(GameObject obj){
		// Only leaf transforms get the Player layer; the root and any transform with children keep
		// their own layers.
		foreach(Transform child in obj.transform){
			if(child.childCount > 0){
				changeObjectsLayer(child.gameObject);
			}else{
				child.gameObject.layer = LayerMask.NameToLayer("Player");
			}
		}
	}
}
