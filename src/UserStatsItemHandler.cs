using UnityEngine;
using UnityEngine.UI;

public class UserStatsItemHandler : MonoBehaviour {
	Text txtRef;
	// Use this for initialization
	void Start () {
		txtRef = GetComponent<Text> ();

	}

	// Update is called once per frame
	void Update () {
		// Rewritten every frame from the stored value, so coin changes made anywhere show up
		// without a notify call.
		txtRef.text = string.Empty + UserStatsManger.coins;
	}
}
