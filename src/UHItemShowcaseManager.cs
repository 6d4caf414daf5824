/*
 * Holds the showcase prefabs and a shared display index that starts at the selected item, then
 * plays music with time restored.
 */
using UnityEngine;

[System.Serializable]
public class UHItemShowcase3D
{
	public GameObject showcasePrefab;	
}

public class UHItemShowcaseManager : MonoBehaviour {
	public UHItemShowcase3D[] showcaseItems;
	public int displayIndex = 0;
	// Use this for initialization
	void Start () {
		displayIndex = UHInGameItemsManager.instance.selectedItem;
        UHAudioManager.instance.playBGM(1);
        Time.timeScale = 1;
	}
}
