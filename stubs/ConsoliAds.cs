// Stand-in for the ConsoliAds ads SDK: it records that it was started and the consent flag passed in.
// No ad is shown.
public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public bool initialized;
    public bool userConsent;

    public void initialize(bool userConsent)
    {
        initialized = true;
        this.userConsent = userConsent;
    }
}
