// Stand-in for the OneSignal push plugin: initialises with nothing to do and gives a fixed push id.
public static class OneSignal
{
    public const string TestPushId = "00000000-0000-4000-8000-000000000001";

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public class UnityBuilder
    {
        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder();
    }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        inIdsAvailableDelegate(TestPushId, "local-push-token");
    }
}
