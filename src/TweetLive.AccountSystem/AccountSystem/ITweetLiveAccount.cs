using Tordadex.Applications.TweetLive.PlayingInformations;
using System.Drawing;

namespace Tordadex.Applications.TweetLive.AccountSystem
{
    #region サービスの為のインターフェイス

    /// <summary>
    /// アカウントのインスタンスを生成するための機能を提供するクラスの規格を定義します。
    /// </summary>
    public interface ITweetLiveClient
    {
        /// <summary>
        /// アカウントをこのクライアント経由で作る時に使用するサービス名を取得します。
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// アカウントをこのクライアント経由で作る時に使用するサービスのWebサイトのURLを取得します。
        /// </summary>
        string ServiceUrl { get; }

        /// <summary>
        /// アカウントをこのクライアント経由で作る時に使用するサービスを指すIDを取得します。
        /// </summary>
        string ServiceId { get; }

        /// <summary>
        /// アカウントをこのクライアント経由で作る時に使用するサービスの代表的なアイコンを取得します。
        /// </summary>
        Image GetServiceIcon();

        /// <summary>
        /// 新たなアカウントを初期状態で生成を要求します。
        /// </summary>
        ITweetLiveAccount CreateAccount();

        /// <summary>
        /// アカウントのインスタンスが現在の成果物のバージョンでは再認証に形成できない場合に、再認証に成功した場合は再認証したインスタンスを、失敗した場合はnullを返却します。
        /// </summary>
        /// <param name="reauthData">
        /// アカウントの再認証に必要なデータを指定するTweetLiveAccountを指定します。nullを指定すると失敗した認証データを返却します。
        /// </param>
        ITweetLiveAccount Reauthenticate(TweetLiveReauthenticateData reauthData);
    }
    /// <summary>
    /// OAuth認証が必要とされるアカウントのインスタンスを生成するための機能を提供するクラスの規格を定義します。
    /// </summary>
    public interface ITweetLiveOAuthClient<T> : ITweetLiveClient where T : ITweetLiveAccount
    {
        /// <summary>
        /// コンシューマーキーを取得します。
        /// </summary>
        /// <returns>
        /// 使用するコンシューマーキーを返却します。
        /// </returns>
        string ConsumerKey { get; }

        /// <summary>
        /// コンシューマーシークレットを取得します。
        /// </summary>
        /// <returns>
        /// 使用するコンシューマーシークレットを返却します。
        /// </returns>
        string ConsumerSecret { get; }

        /// <summary>
        /// 指定されたOAuth認証情報をアカウントインスタンスにして返却します。
        /// </summary>
        /// <param name="token">
        /// 得られたアクセストークンを指定します。
        /// </param>
        /// <param name="tokenSecret">
        /// 得られたアクセストークンのシークレットキーを指定します。
        /// </param>
        T ActivateAccount(string token, string tokenSecret);



    }

    #endregion

    #region Twitterサーバにアクセスが必要とされるアカウント用のインターフェイス

    /// <summary>
    /// TweetLive用アカウントのデータ型を表します。
    /// </summary>
    public interface ITweetLiveAccount
    {
        /// <summary>
        /// アカウントの名前を取得します。
        /// </summary>
        /// <returns>
        /// アカウントに使用しているアカウント名を返却します。
        /// </returns>
        string Name { get; }

        /// <summary>
        /// アカウントのプロフィールページへのURLを取得します。
        /// </summary>
        string Url { get; }

        /// <summary>
        /// このアカウントに使用しているサービス名を取得します。
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// このアカウントが使用しているサービスのWebサイトのURLを取得します。
        /// </summary>
        string ServiceUrl { get; }

        /// <summary>
        /// このアカウントが使用しているサービスを表すIDを取得します。
        /// </summary>
        string ServiceId { get; }


        /// <summary>
        /// アカウントが持つ子アカウントのコレクションを取得します。
        /// </summary>
        ITweetLiveAccountCollection ChildAccounts { get; }


        /// <summary>
        /// 構文を解析する際に使うオブジェクトを取得します。
        /// </summary>
        IPostSyntax PostSyntax { get; }

        /// <summary>
        /// 自分の持っている子アカウントから、指定された状態を送信します。
        /// </summary>
        /// <param name="state">
        /// 送信する状態を指定します。
        /// </param>
        /// <param name="useResendChild">
        /// 子アカウントへ再送信が可能であれば再送信を行うかを指定します。
        /// </param>
        ISendStateResult SendState(PlayState state, bool useResendChild, bool attachArtwork);
        /// <summary>
        /// すでに送信した状態を、指定した状態を送信した子アカウントから再送信します。
        /// </summary>
        /// <param name="sendResult">
        /// 送信を行った際に返却されたインターフェイスを指定します。
        /// </param>
        ISendStateResult ResendState(ISendStateResult sendResult);

        /// <summary>
        /// アカウントで使用しているアイコンを返却します。
        /// </summary>
        Image GetAccountIcon();

        /// <summary>
        /// アカウントの再認証に必要なデータを返却します。取得できない場合はnullを返却します。
        /// </summary>
        TweetLiveReauthenticateData GetReauthenticateData();

        /// <summary>
        /// Handlers receive the sending account as sender and an
        /// ITweetLiveAccountSendFinishedEventArgs holding information about the data that was sent.
        /// Implementations declare this event, but the debug account never raises it, so handlers
        /// attached to that account are never called. Because SendState also returns an
        /// ISendStateResult, a caller can read the outcome from the return value or from this
        /// event.
        /// </summary>
        event ITweetLiveAccountSendFinishedEventHandler SendFinished;
    }

    /// <summary>
    /// アカウントの送信処理が終了したときに発せられるイベントを受け取るためのイベントを規定します。
    /// </summary>
    /// <param name="sender">
    /// イベントの送信者を指定します。
    /// </param>
    /// <param name="e">
    /// 得られた送信したデータの情報が格納されたデータを指定します。
    /// </param>
    public delegate void ITweetLiveAccountSendFinishedEventHandler(object sender, ITweetLiveAccountSendFinishedEventArgs e);
    #endregion
}
