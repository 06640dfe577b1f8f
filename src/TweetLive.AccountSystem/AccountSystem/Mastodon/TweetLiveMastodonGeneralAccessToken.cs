/*
 * Serializable, immutable holder of one Mastodon access token string; GetEmpty returns an instance
 * whose token is null.
 */
using System;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    [Serializable]
    public class TweetLiveMastodonGeneralAccessToken
    {
        public string AccessToken { get; }

        public TweetLiveMastodonGeneralAccessToken(string accessToken)
        {
            this.AccessToken = accessToken;
        }

        public static TweetLiveMastodonGeneralAccessToken GetEmpty()
        {
            return new TweetLiveMastodonGeneralAccessToken(null);
        }
    }
}
