/*
 * Sets up the shared Mastodon client for mastodon.social. The client ID and secret are picked by
 * index out of an array of eight helper values. The service ID comes from this namespace's own
 * `StaticValues`. Name and icon come from the base class.
 */
namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon.SocialInstance
{
    public class TweetLiveMastodonSocialClient : TweetLiveMastodonGereralClient
    {
        private static string getValue01()
        {
            return "UNUSED_VALUE_01";
        }

        private static string getValue02()
        {
            return "MASTODON_SOCIAL_CLIENT_ID";
        }

        private static string getValue03()
        {
            return "UNUSED_VALUE_03";
        }

        private static string getValue04()
        {
            return "UNUSED_VALUE_04";
        }

        private static string getValue05()
        {
            return "MASTODON_SOCIAL_CLIENT_SECRET";
        }

        private static string getValue06()
        {
            return "UNUSED_VALUE_06";
        }

        private static string getValue07()
        {
            return "UNUSED_VALUE_07";
        }

        private static string getValue08()
        {
            return "UNUSED_VALUE_08";
        }

        /// <summary>
        /// The array order differs from the helper numbering; the inline index row maps positions,
        /// for example position 2 holds `getValue02` and position 3 holds `getValue05`.
        /// </summary>
        private static string[] valueMixer()
        {
            return new string[]
            { getValue07(), getValue08(), getValue02(), getValue05(), getValue01(), getValue03(), getValue04(), getValue06() }
            /* 0     1     2     3     4     5     6     7   */;
        }

        /// <summary>
        /// Index 2 yields `getValue02`'s value as the consumer key and index 3 yields
        /// `getValue05`'s as the secret; the array is built anew for each call.
        /// </summary>
        public TweetLiveMastodonSocialClient() : base("mastodon.social", valueMixer()[2], valueMixer()[3], StaticValues.ServiceId)
        {
        }
    }

    internal static class StaticValues
    {
        public static readonly string ServiceId = "55DB66D0-BDBB-4D1D-8AC9-BBC8946A1501";
    }
}
