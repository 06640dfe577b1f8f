/*
 * Builds a client from an archive entry named setting.txt whose first four lines are the instance
 * host, consumer key, consumer secret and service ID.
 */
using System;

using Tordadex.Applications.TweetLive.AccountSystem.Mastodon;
using Tordadex.StreamArchive;

namespace Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon
{
    public static class MastodonAddonUtility
    {
        public static readonly string SettingEntryName = "setting.txt";

        public static TweetLiveMastodonGereralClient LoadFromArchive(ArchiveReader archive)
        {
            // Splitting on CRLF or LF keeps blank lines as empty strings; fewer than four lines
            // throws IndexOutOfRangeException, and extra lines are ignored.
            string[] lines = archive.ReadAllText(SettingEntryName).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            return new TweetLiveMastodonAddonClient(lines[0], lines[1], lines[2], lines[3]);
        }
    }

    public class TweetLiveMastodonAddonClient : TweetLiveMastodonGereralClient
    {
        public TweetLiveMastodonAddonClient(string instanceHost, string consumerKey, string consumerSecret, string serviceId)
            : base(instanceHost, consumerKey, consumerSecret, serviceId)
        {
        }
    }
}
