using UnityEngine;

public class PluginsInitialization : MonoBehaviour {
	// Set once the player has answered the consent screen.
	public static bool isConsent;
}
