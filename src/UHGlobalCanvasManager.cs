/*
 * Reachable through the static instance and kept across scene loads; showPopup activates a popup
 * by index, and loadScene requests a load, turning on the loading screen first if asked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UHGlobalCanvasManager : MonoBehaviour {
	public static UHGlobalCanvasManager instance;
	public GameObject[] popups;
	public GameObject loadingScreen;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void showPopup(int index){
		popups[index].SetActive(true);
	}

	public void loadScene(int sceneIndex, bool showLoading){
		if(showLoading){
			loadingScreen.SetActive(true);
		}
		SceneManager.LoadScene(sceneIndex);
	}
}
