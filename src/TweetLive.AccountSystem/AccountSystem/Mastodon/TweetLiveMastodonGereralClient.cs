/*
 * Holds one Mastodon instance's host, client credentials and service ID, and turns them into
 * accounts. `CreateAccount` runs an interactive sign-in form and wraps the returned token in an
 * account with the service's default post syntax. `Reauthenticate` rebuilds an account tree from
 * saved data, recursing into child accounts. `GetMastodonClientAppRegistration` exposes the stored
 * values as a Mastodon app registration with read and write scope.
 */
using System.Drawing;

using Mastonet;
using Mastonet.Entities;

using Tordadex.Applications.TweetLive.AccountSystem.InternetNatives;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.Forms;
using Tordadex.Applications.TweetLive.AccountSystem.Properties;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    public abstract class TweetLiveMastodonGereralClient : ITweetLiveOAuthClient<TweetLiveMastodonGeneralAccount>
    {
        /// <summary>
        /// These fields are set only by the constructor, and each is exposed through a virtual
        /// read-only property.
        /// </summary>
        private string instanceHost;
        private string consumerKey;
        private string consumerSecret;

        private string serviceId;

        public virtual string ServiceName
        {
            get
            {
                // For example, a host of "mastodon.social" gives "Mastodon (mastodon.social)";
                // subclasses may replace this text.
                return "Mastodon (" + instanceHost + ")";
            }
        }

        public virtual string ServiceUrl
        {
            get
            {
                return "https://" + instanceHost + "/";
            }
        }

        public virtual string ServiceId
        {
            get
            {
                return serviceId;
            }
        }

        public virtual string ConsumerKey
        {
            get
            {
                return consumerKey;
            }
        }

        public virtual string ConsumerSecret
        {
            get
            {
                return consumerSecret;
            }
        }

        public virtual string InstanceHost
        {
            get
            {
                return instanceHost;
            }
        }

        public TweetLiveMastodonGereralClient(string instanceHost, string consumerKey, string consumerSecret, string serviceId)
        {
            this.instanceHost = instanceHost;
            this.consumerKey = consumerKey;
            this.consumerSecret = consumerSecret;
            this.serviceId = serviceId;
        }

        public virtual Image GetServiceIcon()
        {
            return Resources.ServiceIcon_Mastodon;
        }

        /// <summary>
        /// Blocks until the sign-in form closes, then activates whatever token it produced.
        /// </summary>
        public ITweetLiveAccount CreateAccount()
        {
            TweetLiveMastodonGeneralAccessToken tokenInfo = AuthenticateAccount();

            return ActivateAccount(tokenInfo);
        }

        public TweetLiveMastodonGeneralAccount ActivateAccount(string accessToken, string accessSecret)
        {
            return ActivateAccount(new TweetLiveMastodonGeneralAccessToken(accessToken));
        }

        public TweetLiveMastodonGeneralAccount ActivateAccount(TweetLiveMastodonGeneralAccessToken tokenInfo)
        {
            // Each new account gets the default post syntax for this client's service ID.
            return new TweetLiveMastodonGeneralAccount(this, tokenInfo, TweetLiveMastodonGeneralPostSyntax.GetDefault(serviceId));
        }

        public TweetLiveMastodonGeneralAccessToken AuthenticateAccount()
        {
            Wininet.SuppressCookiePersistence();

            MastodonAuthForm authForm = new MastodonAuthForm();
            // Starts as the empty token, so closing the form without the event firing returns an
            // empty token.
            TweetLiveMastodonGeneralAccessToken result = TweetLiveMastodonGeneralAccessToken.GetEmpty();
            // When the event reports `Cancel`, the token is still stored but the form stays open,
            // so the wait loop below keeps running.
            authForm.AuthenticateFinish += (sender, e) =>
            {
                result = e.Token;
                if (!e.Cancel)
                    authForm.Close();
            };

            // The form is shown before sign-in starts, and then receives this client as its source
            // of host and credentials.
            authForm.Show();
            authForm.StartAuthenticate(this);

            // Pumping messages here keeps the form responsive while making this method synchronous
            // for its caller; the loop ends once the form's window is destroyed.
            while (authForm.Created)
                System.Windows.Forms.Application.DoEvents();

            authForm.Dispose();

            return result;
        }

        public ITweetLiveAccount Reauthenticate(TweetLiveReauthenticateData reauthData)
        {
            // The service ID is checked before the type, so data for another service fails with
            // the service message even if its type also differs.
            if (reauthData.ServiceId != ServiceId)
                throw new TordadexArgumentException("指定された再認証情報は、このサービスを対象としておりません。");

            if (!(reauthData is TweetLiveMastodonGeneralReauthenticateData))
                throw new TordadexArgumentException("指定された再認証情報は型が異なります。");

            TweetLiveMastodonGeneralReauthenticateData md_reauthData = (TweetLiveMastodonGeneralReauthenticateData)reauthData;

            // Saved data carries only the access token string and the post syntax, so no new
            // sign-in is done.
            TweetLiveMastodonGeneralAccount arv = new TweetLiveMastodonGeneralAccount(this, new TweetLiveMastodonGeneralAccessToken(md_reauthData.AccessToken), md_reauthData.PostSyntax);
            // The restored syntax is post-processed before the account is returned or gains
            // children.
            arv.PostSyntax.DeserializePostProcess();

            if (md_reauthData.ChildAccountData == null || md_reauthData.ChildAccountData.Length == 0)
                return arv;

            // Children are rebuilt through this same client, so a child with another service ID
            // throws and aborts the whole rebuild.
            foreach (var item in md_reauthData.ChildAccountData)
                arv.ChildAccounts.Add(Reauthenticate(item));

            return arv;
        }

        public AppRegistration GetMastodonClientAppRegistration()
        {
            // The registration is built from the stored host, key and secret with read and write
            // scope, so it mirrors this client's configuration.
            return new AppRegistration
            {
                Instance = this.InstanceHost,
                ClientId = this.ConsumerKey,
                ClientSecret = this.ConsumerSecret,
                Scope = Scope.Read | Scope.Write
            };
        }
    }
}
