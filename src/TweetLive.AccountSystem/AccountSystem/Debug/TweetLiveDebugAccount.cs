/*
 * A debug implementation of ITweetLiveAccount that never contacts any service. Its profile URL,
 * service name, service URL and service ID are fixed constants. Its only state is the settable
 * name and a child collection that is filled once at construction. SendState returns a fixed
 * failed result, and ResendState, the icon and the reauthentication data all come back null.
 */
using System.Collections.Generic;
using System.Drawing;
using Tordadex.Applications.TweetLive.AccountSystem.Twitter;
using Tordadex.Applications.TweetLive.PlayingInformations;

namespace Tordadex.Applications.TweetLive.AccountSystem.Debug
{
    /// <summary>
    /// アカウントの機能のデバッグを行うためのクラスです。
    /// </summary>
    public class TweetLiveDebugAccount : ITweetLiveAccount
    {
        /// <summary>
        /// Created and filled only by the two-argument constructor, and ChildAccounts returns this
        /// same instance rather than a copy.
        /// </summary>
        private ITweetLiveAccountCollection childAccounts;

        /// <summary>
        /// アカウトの名前です。
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// アカウントのプロフィールページへのURLです。
        /// </summary>
        public string Url => "http://www.debug-service.example/Account";
        /// <summary>
        /// このアカウントに使用するサービス名です。
        /// </summary>
        public string ServiceName => "デバッグサービス";
        /// <summary>
        /// サービスのウェブサイトのURLです。
        /// </summary>
        public string ServiceUrl => "http://www.debug-service.example/Service";
        /// <summary>
        /// どのサービスを使用しているかを示すIDです。
        /// </summary>
        public string ServiceId => "11D23259-3428-4DE6-A926-4176328C7D36";
        /// <summary>
        /// アカウントが持つ子アカウントのコレクションを取得します。
        /// </summary>
        public ITweetLiveAccountCollection ChildAccounts => this.childAccounts;
        /// <summary>
        /// 構文を解析する際に使うオブジェクトを取得します。デバッグ用のため常にnullを返却します。
        /// </summary>
        public IPostSyntax PostSyntax => null;

        /// <summary>
        /// 状態の送信が完了したときに送信するイベントです。
        /// </summary>
        public event ITweetLiveAccountSendFinishedEventHandler SendFinished;

        /// <summary>
        /// 初期化します。
        /// </summary>
        public TweetLiveDebugAccount(string name, ICollection<ITweetLiveAccount> children)
        {
            this.Name = name;
            this.childAccounts = new ITweetLiveAccountCollection();
            // Adds the given accounts in enumeration order. The one-argument constructor passes an
            // empty array, so the collection then starts empty.
            this.childAccounts.AddRange(children);
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        public TweetLiveDebugAccount(string name)
            : this(name, new ITweetLiveAccount[0])
        {

        }

        /// <summary>
        /// 自分の持っている子アカウントから、指定された状態を送信します。
        /// </summary>
        public ISendStateResult SendState(PlayState state, bool useResendChild, bool attachArtwork)
        {
            // デバッグなので送信しないで返却。
            return new TwitterSendStateResult(false, false, null, -1L);
        }

        /// <summary>
        /// すでに送信した状態を、指定した状態を送信した子アカウントから再送信します。
        /// </summary>
        public ISendStateResult ResendState(ISendStateResult sendState)
        {
            // デバッグなので送信しないで返却。
            return null;
        }

        /// <summary>
        /// このアカウントに使用されているアイコンウィ返却します。
        /// </summary>
        public Image GetAccountIcon()
        {
            // Callers must handle null here, because the debug account has no icon.
            return null;
        }

        /// <summary>
        /// 認証情報を出力することができれば形成そのための情報を、情報がなければnullを返却します。
        /// </summary>
        public TweetLiveReauthenticateData GetReauthenticateData()
        {
            // Null tells callers that no reauthentication data is available.
            return null;
        }
    }
}
