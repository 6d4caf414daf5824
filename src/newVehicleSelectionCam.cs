/*
 * Moves a camera between vehicle viewpoints and fills four stat bars for the current vehicle.
 * Awake starts at the stored selected item, and right and left step the index with wrap-around,
 * which restarts the move. While moving, the camera eases toward the position for that index;
 * within 0.4 units it switches to orbiting the target.
 */
using UnityEngine;
using UnityEngine.UI;
public class newVehicleSelectionCam : MonoBehaviour {
    public float speed;
    public bool isRotate;
    public bool isMove;
    /// <summary>
    /// One index is read from targets, camVehiclePosIndex and car_specs alike, so all three must
    /// cover it.
    /// </summary>
    public int indexPos;
    public Image[] filler;
    public GameObject[] targets;
    public GameObject target;
    public Vector3[] camVehiclePosIndex;
    public carSpecs[] car_specs;
	// Use this for initialization
	void Awake () {
        isMove = true;
        indexPos = UHInGameItemsManager.instance.selectedItem;
        changeTarget(indexPos);
	}
    
	// Update is called once per frame
	void Update () {
        if (isRotate)
        {
            transform.LookAt(target.transform);
            transform.RotateAround(target.transform.position, Vector3.up, speed * Time.deltaTime);
        }
        if (isMove)
        {
            // Lerp by deltaTime closes a fraction of the remaining gap each frame, so the camera
            // slows as it nears the point, and the 0.4 check ends the move.
            transform.position = Vector3.Lerp(transform.position, camVehiclePosIndex[indexPos], Time.deltaTime);
            transform.LookAt(target.transform);
        }
        if (isMove && Vector3.Distance(transform.position, camVehiclePosIndex[indexPos]) <= 0.4f)
        {
            isRotate = true;
            isMove = false;

        }
        changeSpecs();
	}

    public void right()
    {
        indexPos++;

        if(indexPos > camVehiclePosIndex.Length-1)
        {
            indexPos = 0;
        }
        changeTarget(indexPos);
        isMove = true;
        isRotate = false;
    }
    public void left()
    {
        indexPos--;

        if (indexPos < 0)
        {
            indexPos = camVehiclePosIndex.Length-1;
        }
        changeTarget(indexPos);
        isMove = true;
        isRotate = false;
    }

    void changeTarget(int val)
    {
        target = targets[val];
    }

    void changeSpecs()
    {
        // Each bar eases toward the vehicle's stat; fillAmount is limited to 0..1.
        filler[0].fillAmount = Mathf.Lerp(filler[0].fillAmount, car_specs[indexPos].acceleration, Time.deltaTime);
        filler[1].fillAmount = Mathf.Lerp(filler[1].fillAmount, car_specs[indexPos].braking, Time.deltaTime);
        filler[2].fillAmount = Mathf.Lerp(filler[2].fillAmount, car_specs[indexPos].speed, Time.deltaTime);
        filler[3].fillAmount = Mathf.Lerp(filler[3].fillAmount, car_specs[indexPos].suspension, Time.deltaTime);
    }
}
/// <summary>
/// Per-vehicle stat values shown as bar fills.
/// </summary>
[System.Serializable]
public class carSpecs
{
    public float acceleration;
    public float braking;
    public float speed;
    public float suspension;
}
