/*
 * Represents one signed-in Mastodon account. The constructor builds a MastodonClient from the
 * client's app registration and token, and blocks to fetch the user's name, profile URL and avatar
 * URL. SendState renders the text, optionally uploads artwork and posts, then either finishes or
 * passes the result to ResendState, which reblogs it from each child; every path ends in Finish,
 * which raises SendFinished.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;

using Mastonet;
using Mastonet.Entities;

using Tordadex.Applications.TweetLive.AccountSystem.Twitter;
using Tordadex.Applications.TweetLive.PlayingInformations;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    public class TweetLiveMastodonGeneralAccount : ITweetLiveAccount
    {
        private TweetLiveMastodonGereralClient client;
        private TweetLiveMastodonGeneralAccessToken token;
        private MastodonClient mastoClient;
        /// <summary>
        /// Accounts that reblog this account's posts; ResendState casts each one to
        /// TweetLiveMastodonGeneralAccount, so only that type may be added here.
        /// </summary>
        private ITweetLiveAccountCollection childAccounts = new ITweetLiveAccountCollection();
        private string avatarUrl;

        public string Name { get; }

        public string Url { get; }

        public string ServiceName => client.ServiceName;

        public string ServiceUrl => client.ServiceUrl;

        public string ServiceId => client.ServiceId;

        public ITweetLiveAccountCollection ChildAccounts => childAccounts;

        public TweetLiveMastodonGeneralPostSyntax PostSyntax { get; }

        IPostSyntax ITweetLiveAccount.PostSyntax => PostSyntax;

        public event ITweetLiveAccountSendFinishedEventHandler SendFinished;

        public TweetLiveMastodonGeneralAccount(TweetLiveMastodonGereralClient client, TweetLiveMastodonGeneralAccessToken token, TweetLiveMastodonGeneralPostSyntax postSyntax)
        {
            this.client = client;
            this.token = token;
            this.PostSyntax = postSyntax;
            this.mastoClient = new MastodonClient(client.GetMastodonClientAppRegistration(), new Auth { AccessToken = token.AccessToken });

            // Blocks on the request; a failure surfaces as an AggregateException and no account
            // object is produced.
            Account user = mastoClient.GetCurrentUser().Result;
            this.Name = user.UserName;
            this.Url = user.ProfileUrl;
            this.avatarUrl = user.AvatarUrl;
        }

        public ISendStateResult SendState(PlayState state, bool useResendChild, bool attachArtwork)
        {
            string text = PostSyntax.GetPostText(state);
            ISendStateResult result;
            try
            {
                var mediaIds = new List<long>();
                if (attachArtwork && state.Artwork != null)
                {
                    var artwork = new MemoryStream();
                    state.Artwork.Save(artwork, ImageFormat.Png);
                    // Save leaves the stream at its end; rewinding lets the upload read the whole
                    // PNG.
                    artwork.Position = 0;
                    mediaIds.Add(mastoClient.UploadMedia(artwork, "artwork.png").Result.Id);
                }

                result = new TwitterSendStateResult(true, false, text, mastoClient.PostStatus(text, mediaIds).Result.Id);
            }
            catch
            {
                // Returns early with StatusId -1, so children are not asked to reblog even when
                // useResendChild is set.
                return Finish(new TwitterSendStateResult(false, false, text, -1L));
            }

            return useResendChild ? ResendState(result) : Finish(result);
        }

        public ISendStateResult ResendState(ISendStateResult sendResult)
        {
            var sent = (TwitterSendStateResult)sendResult;
            // True only if at least one child exists and no reblog fails; e.g. with three children
            // where the second throws, the third is still tried and the result is false.
            bool resent = childAccounts.Count > 0;
            foreach (TweetLiveMastodonGeneralAccount child in childAccounts)
            {
                try
                {
                    child.mastoClient.Reblog(sent.StatusId).Wait();
                }
                catch
                {
                    resent = false;
                }
            }

            return Finish(new TwitterSendStateResult(sent.SendResult, resent, sent.PostText, sent.StatusId));
        }

        public Image GetAccountIcon()
        {
            // The stream is left open because a GDI+ image reads from its source stream for its
            // whole lifetime; the avatar is downloaded again on each call.
            using (var web = new WebClient())
                return Image.FromStream(new MemoryStream(web.DownloadData(avatarUrl)));
        }

        public TweetLiveReauthenticateData GetReauthenticateData()
        {
            // Each child contributes its own record, so nested children are saved recursively
            // inside ChildAccountData.
            return new TweetLiveMastodonGeneralReauthenticateData
            {
                ServiceId = ServiceId,
                AccessToken = token.AccessToken,
                PostSyntax = PostSyntax,
                ChildAccountData = childAccounts.Select(child => child.GetReauthenticateData()).ToArray()
            };
        }

        private ISendStateResult Finish(ISendStateResult result)
        {
            // Handlers run synchronously on the calling thread before the result is returned.
            SendFinished?.Invoke(this, new ITweetLiveAccountSendFinishedEventArgs(result));
            return result;
        }
    }
}
