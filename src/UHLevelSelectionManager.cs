/*
 * Holds the level sprites and the selected level. On start it loads scene 0 if no level manager
 * exists, and otherwise scrolls the strip to the unlocked level.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;


[System.Serializable]
public class LevelSelectionItem
{	
	public Sprite displaySprite;	
	
}
public class UHLevelSelectionManager : MonoBehaviour {
	public LevelSelectionItem[] levelSelectionItem;
	public int selectedLevelItem = 0;
    public RectTransform rt;
	// Use this for initialization
	void Start () {
        if (UHLevelManager.instance == null)
        {
            SceneManager.LoadScene(0);
            return;
        }
        else
        {
            // Each level slot is 480 units wide, so unlocked level 3 puts x at -1440.
            rt.anchoredPosition = new Vector3(-480 * UHLevelManager.instance.unlockedLevelForMode(LevelMode.classic), rt.anchoredPosition.y);
            UHLevelManager.instance.updateSelectedLevelIndex();
        }
	}
	
}
