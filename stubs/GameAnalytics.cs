// Stand-in for the GameAnalytics SDK: it records that it was started and sends nothing.
namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static bool initialized;
        public static void Initialize() { initialized = true; }
    }
}
