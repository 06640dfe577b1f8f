/*
 * Sets up the shared Mastodon client for the friends.nico instance. The constructor passes the
 * host, the two private helper values as client ID and client secret, and this namespace's service
 * ID to the base class. It also overrides the display name and icon.
 */
using System.Drawing;

using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.NiconicoInstance;
using Tordadex.Applications.TweetLive.AccountSystem.Properties;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon.NiconicoInstance
{
    public class TweetLiveMastodonNiconicoClient : TweetLiveMastodonGereralClient
    {
        public override string ServiceName
        {
            get
            {
                return "Mastodon (friends.nico / ニコニコ)";
            }
        }

        /// <summary>
        /// The helpers are static so they can be called in the base-constructor argument list;
        /// their results reach the base as consumer key and consumer secret, in that order.
        /// </summary>
        public TweetLiveMastodonNiconicoClient() : base("friends.nico", getValue05(), getValue07(), StaticValues.ServiceId)
        {
        }

        public override Image GetServiceIcon()
        {
            return Resources.ServiceIcon_FriendsNico;
        }

        private static string getValue05()
        {
            return "FRIENDS_NICO_CLIENT_ID";
        }

        private static string getValue07()
        {
            return "FRIENDS_NICO_CLIENT_SECRET";
        }
    }

    internal static class StaticValues
    {
        /// <summary>
        /// The constructor resolves `StaticValues` within this namespace, so each instance
        /// namespace supplies its own service ID under the same class name.
        /// </summary>
        public static readonly string ServiceId = "49CED26F-C9F7-4C1E-902F-F85AA41D985A";
    }
}
