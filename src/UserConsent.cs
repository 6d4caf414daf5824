/*
 * Shows a one-time ad consent prompt, then loads the scene at build index 1. On enable, a stored
 * consent flag decides whether the prompt stays visible or the ad plugin is initialized at once
 * with the saved choice. Ok and No store the choice, initialize ads and hide the object.
 * Deactivation runs OnDisable, which schedules the scene load after LoadingWaitTime seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum StudioPrivacyPolicy
{
    ObroLix_Policy = 0,
    DalbeBex_Policy = 1,
    AlbeVio_Policy = 2,
    ValmeFen_Policy = 3
}

public class UserConsent : MonoBehaviour
{
    public StudioPrivacyPolicy Policy;
    [Range(0, 10)] public float LoadingWaitTime = 5;

    void Awake()
    {
        GameAnalyticsSDK.GameAnalytics.Initialize();
    }

    void OnEnable()
    {
        // GetInt returns 0 for a missing key, so the prompt shows until Ok or No stores 1.
        if (PlayerPrefs.GetInt("UserConsent") == 0)
            gameObject.SetActive(true);
        else
        {
            gameObject.SetActive(false);

            // No stores 1 here, so a returning user gets the same initialize argument their choice
            // produced.
            if (PlayerPrefs.GetInt("NoAdsAllow") == 1)
                ConsoliAds.Instance.initialize(false);
            else
                ConsoliAds.Instance.initialize(true);
        }
    }

    void OnDisable()
    {
        // Invoke finds the method by its string name, so renaming LoadMainScene breaks this
        // without a compile error.
        Invoke("LoadMainScene", LoadingWaitTime);
    }

    void LoadMainScene()
    {
        SceneManager.LoadScene(1);
    }

    void OpenLinks(StudioPrivacyPolicy _policy)
    {
        string link = string.Empty;

        switch (_policy)
        {
            case StudioPrivacyPolicy.ObroLix_Policy:
                link = "http://www.studio-one.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.DalbeBex_Policy:
                link = "http://www.studio-two.example/privacypolicy.html";
                break;

            case StudioPrivacyPolicy.AlbeVio_Policy:
                link = "http://www.studio-three.example/privacypolicy.html";
                break;

            case StudioPrivacyPolicy.ValmeFen_Policy:
                link = "http://www.studio-four.example/privacypolicy.html";
                break;
        }
        Application.OpenURL(link);
    }

    public void PrivacyPolicy()
    {
        OpenLinks(Policy);
    }

    public void Ok()
    {
        PluginsInitialization.isConsent = true;
        ConsoliAds.Instance.initialize(true);
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("UserConsent", 1);
        PlayerPrefs.SetInt("NoAdsAllow", 0);
    }

    public void No()
    {
        PluginsInitialization.isConsent = true;
        ConsoliAds.Instance.initialize(false);
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("NoAdsAllow", 1);
        PlayerPrefs.SetInt("UserConsent", 1);
    }
}
