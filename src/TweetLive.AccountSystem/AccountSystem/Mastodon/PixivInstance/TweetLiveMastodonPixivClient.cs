/*
 * Sets up the shared Mastodon client for pawoo.net with its own name, client credentials and
 * service ID. The icon is not overridden, so the base Mastodon icon is used.
 */
namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon.PixivInstance
{
    public class TweetLiveMastodonPixivClient : TweetLiveMastodonGereralClient
    {
        public override string ServiceName
        {
            get
            {
                return "Pawoo (pixiv)";
            }
        }
        private static string getValue05()
        {
            return "PAWOO_CLIENT_ID";
        }

        private static string getValue07()
        {
            return "PAWOO_CLIENT_SECRET";
        }

        /// <summary>
        /// `getValue05` becomes the consumer key and `getValue07` the consumer secret.
        /// </summary>
        public TweetLiveMastodonPixivClient() : base("pawoo.net", getValue05(), getValue07(), StaticValues.ServiceId)
        {
        }
    }

    internal static class StaticValues
    {
        public static readonly string ServiceId = "DD438EC3-213F-4C1E-9FB3-07D02A28E4EB";
    }
}
