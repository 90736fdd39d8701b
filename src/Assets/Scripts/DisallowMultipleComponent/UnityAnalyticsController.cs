using UnityEngine;
using UnityEngine.Analytics;

// Requirement for Unity Analytics Events(not for Custom Events)
[DisallowMultipleComponent]
[RequireComponent(typeof(AnalyticsTracker))]
public class UnityAnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Singleton
    /// </summary>
    public static UnityAnalyticsController Instance;

    // Requirement for Unity Analytics Events(not for Custom Events)
    private AnalyticsTracker _analyticsTracker;

    private void Awake()
    {
        // Singleton
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        
        // There can only be one instance.
        else if (this != Instance)
        {
            // Remove this instance
            Destroy(gameObject);
            return;
        }

        // Requirement for Unity Analytics Events(not for Custom Events)
        _analyticsTracker = GetComponent<AnalyticsTracker>();
    }

    private void Start()
    {
    }

    // Requirement for Unity Analytics Events(not for Custom Events)
    public void TriggerEvent(string eventName)
    {
        _analyticsTracker.eventName = eventName;
        _analyticsTracker.TriggerEvent();
    }
}
