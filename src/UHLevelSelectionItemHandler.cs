/*
 * Drives one level-selection widget. By type, it shows a level's sprite, shows or hides itself by
 * lock state, prints the total or best time as mm:ss, or stores the level and loads a scene. Start
 * finds the managers if they are unset, then runs the update once, every 0.01 s or on each button
 * click, depending on the update type. The level used is the fixed item index, or the manager's
 * selected level when that index is -1, and it is capped at 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class UHLevelSelectionItemHandler : MonoBehaviour {
	public UHLevelSelectionItemType type;
	public int itemIndex;
	public int sceneIndex;
	public UHLevelSelectionManager levelSelectionManager;
    public UHLevelManager levelManager;
    [Header("Update")]
	public UHActionType updateType;
	public bool showIfLocked = true;
	// Use this for initialization
	void Start () {
		if(levelSelectionManager == null){
			levelSelectionManager = Object.FindObjectOfType<UHLevelSelectionManager>();
		}

        if (levelManager == null)
        {
            levelManager = Object.FindObjectOfType<UHLevelManager>();
        }

		if(updateType == UHActionType.once){
			updateItem();
		}
		
		if(updateType == UHActionType.continuous){
			InvokeRepeating("updateItem", 0.01f, 0.01f);
		}
		
		if(updateType == UHActionType.button){
			GetComponent<Button>().onClick.AddListener(updateItem);
		}
	}
	
	void updateItem(){
		int displayIndex = itemIndex == -1 ? levelSelectionManager.selectedLevelItem : itemIndex;
        if (displayIndex > 9) //Hard coded magic number
            displayIndex = 9;
		switch(type){
		case UHLevelSelectionItemType.display:
				// Clamp also raises a negative selection to 0 before the sprite array is indexed.
				displayIndex = Mathf.Clamp(displayIndex, 0, 9); //Hard coded magic number
				GetComponent<Image>().sprite = levelSelectionManager.levelSelectionItem[displayIndex].displaySprite;
				break;
		case UHLevelSelectionItemType.Locked:
			if(showIfLocked){
                // With showIfLocked the object is visible only while the level is locked;
                // otherwise it is visible only while the level is unlocked.
                gameObject.SetActive(!levelManager.levelUnlockedAtIndex(displayIndex));
			}else{
                gameObject.SetActive(levelManager.levelUnlockedAtIndex(displayIndex));
			}
			break;
		case UHLevelSelectionItemType.totalTimeText:
			// Minutes and seconds get a leading zero below 10, e.g. 125 gives "02:05".
			string minValWithZero = string.Empty + FindObjectOfType<UHLevelManager>().levels[displayIndex].totalTime/60;
			if(int.Parse(minValWithZero) < 10){
				
				minValWithZero = "0" + minValWithZero;
			}
			
			string secValWithZero = string.Empty + FindObjectOfType<UHLevelManager>().levels[displayIndex].totalTime%60;
			if(int.Parse(secValWithZero) < 10){	
				secValWithZero = "0" + secValWithZero;					
			}	
			
			if(GetComponent<Text>() != null){
			GetComponent<Text>().text = minValWithZero + ":" + secValWithZero;
			}else{
				Debug.Log("null for: " + gameObject.name);
			}
			break;
		case UHLevelSelectionItemType.gotoNextScene:
            // The chosen level is written to the level manager before scene sceneIndex loads, so
            // the value is already set when the load starts.
            UHLevelManager.instance.selectedLevelIndex = displayIndex;
			UHGlobalCanvasManager.instance.loadScene(sceneIndex, true);
			break;	
			
		case UHLevelSelectionItemType.bestTimeText:			
			// Uses the same mm:ss padding as the total time, e.g. a best time of 59 gives "00" and
			// "59", so "00:59".
			string minValWithZero2 = string.Empty + FindObjectOfType<UHLevelManager>().levels[displayIndex].bestTime/60;
			if(int.Parse(minValWithZero2) < 10){				
				minValWithZero2 = "0" + minValWithZero2;
			}
			
			string secValWithZero2 = string.Empty + FindObjectOfType<UHLevelManager>().levels[displayIndex].bestTime%60;
			if(int.Parse(secValWithZero2) < 10){	
				secValWithZero2 = "0" + secValWithZero2;					
			}	
			
			if(GetComponent<Text>() != null){
				GetComponent<Text>().text = minValWithZero2 + ":" + secValWithZero2;
			}else{
				Debug.Log("null for: " + gameObject.name);
			}
			break;
		}
	}
	
}
