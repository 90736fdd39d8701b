// Stand-in for Unity Analytics (UnityEngine.Analytics.AnalyticsTracker): triggering an event logs it.
namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public string eventName;

        public void TriggerEvent() => Debug.Log("Analytics event: " + eventName);
    }
}
