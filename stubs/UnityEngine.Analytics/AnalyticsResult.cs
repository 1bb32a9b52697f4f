// Stand-in for the UnityEngine.Analytics namespace (Unity Analytics), headless: nothing from it is called; this keeps the namespace.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        AnalyticsDisabled = 2,
    }
}
