// Stand-in for the Facebook SDK (Facebook.Unity): nobody is signed in here, so an app request is
// answered as cancelled and nothing is sent.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IAppRequestResult
    {
        bool Cancelled { get; }
    }

    public static class FB
    {
        class CancelledResult : IAppRequestResult
        {
            public bool Cancelled => true;
        }

        public static void AppRequest(string message, string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            callback?.Invoke(new CancelledResult());
        }
    }
}
