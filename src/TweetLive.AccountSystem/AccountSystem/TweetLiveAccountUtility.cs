/*
 * Static list of extra clients; MainForm appends them after its built-in clients.
 */
using Tordadex.Collections;

namespace Tordadex.Applications.TweetLive.AccountSystem
{
    public static class TweetLiveAccountUtility
    {
        public static readonly NativeExtendableList<ITweetLiveClient> AddtionalClients = new NativeExtendableList<ITweetLiveClient>();
    }
}
