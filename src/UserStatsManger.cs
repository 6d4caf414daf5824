/*
 * Stores coins, an ads-removed flag and the graphics quality level in PlayerPrefs through static
 * properties, and applies the stored quality on start.
 */
using UnityEngine;

public class UserStatsManger : MonoBehaviour {
    public static float coins
    {
        get
        {
            return PlayerPrefs.GetFloat("UHSWBASE_USERSTATS_COINS", 0);

        }
        set
        {
            PlayerPrefs.SetFloat("UHSWBASE_USERSTATS_COINS", value);
        }
    }

    public static bool adsRemoved{
        // Stored as a float where 1 means removed; any other value reads as false.
        get{ return PlayerPrefs.GetFloat("UHSWBASE_USERSTATS_ADS_REMVOED",0) == 1?true:false;}
        set{ PlayerPrefs.SetFloat("UHSWBASE_USERSTATS_ADS_REMVOED",value ? 1 : 0);}
    }

    public static int qualityLevel{
        // Quality defaults to 2 when nothing is stored.
        get{ return PlayerPrefs.GetInt("UHSWBASE_USERSTATS_GAME_QUALITY",2);}
        set{ PlayerPrefs.SetInt("UHSWBASE_USERSTATS_GAME_QUALITY", value);}
    }


	// Use this for initialization
	void Start () {
        setQualityLevel(qualityLevel);
	}

    public void setQualityLevel(int i)
    {
        qualityLevel = i;
        QualitySettings.SetQualityLevel(qualityLevel, true);
    }
	
}
