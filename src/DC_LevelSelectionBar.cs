using UnityEngine;

public class DC_LevelSelectionBar : MonoBehaviour {
	public bool expand;
	public RectTransform rt;
	public Vector2 foldedSize;
	public Vector2 openSize;
	// Matches the half second that UHScrollRectPagination.gotoPage waits for the bar to fold.
	public float foldTime = 0.5f;

	void Update () {
		float speed = Vector2.Distance(foldedSize, openSize) / foldTime;
		rt.sizeDelta = Vector2.MoveTowards(rt.sizeDelta, expand ? openSize : foldedSize, speed * Time.deltaTime);
	}
}
