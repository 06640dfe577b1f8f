/*
 * Rebuild record for a Mastodon account: the raw access token, its post template, and nested
 * records for its child accounts.
 */
using System;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    [Serializable]
    public class TweetLiveMastodonGeneralReauthenticateData : TweetLiveReauthenticateData
    {
        public string AccessToken { get; set; }

        public TweetLiveMastodonGeneralPostSyntax PostSyntax { get; set; }

        public TweetLiveReauthenticateData[] ChildAccountData { get; set; }
    }
}
