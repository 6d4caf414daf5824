using UnityEngine;

[System.Serializable]
public class UHLevel
{
	public int totalTime;
	public int bestTime;
}

public class UHLevelManager : MonoBehaviour {
	public static UHLevelManager instance;
	public UHLevel[] levels;
	public int selectedLevelIndex;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// Only the first level is open until a higher one is stored for the mode.
	public int unlockedLevelForMode(LevelMode mode){
		return PlayerPrefs.GetInt("UHSWBASE_UNLOCKED_LEVEL_" + mode, 0);
	}

	public bool levelUnlockedAtIndex(int index){
		return index <= unlockedLevelForMode(LevelMode.classic);
	}

	public void updateSelectedLevelIndex(){
		selectedLevelIndex = unlockedLevelForMode(LevelMode.classic);
	}
}
