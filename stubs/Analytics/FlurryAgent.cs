// Stand-in for the analytics service's agent: sessions and events are not sent anywhere, each call
// logs one line through Debug.Log so the host and the tests can see it.
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Analytics
{
    public class FlurryAgent
    {
        public static FlurryAgent Instance { get; } = new FlurryAgent();

        public void onStartSession(string apiKey)
        {
            Debug.Log("Analytics: start session " + apiKey);
        }

        public void onEndSession()
        {
            Debug.Log("Analytics: end session");
        }

        public void setContinueSessionMillis(long milliseconds)
        {
            Debug.Log("Analytics: continue session millis " + milliseconds);
        }

        public void logEvent(string eventId)
        {
            Debug.Log("Analytics: event " + eventId);
        }
    }
}
