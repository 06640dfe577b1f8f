using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.Forms;

namespace Tordadex.Applications.TweetLive.AccountSystem.Twitter.Forms
{
    /// <summary>
    /// 認証が終了したことを通知するためのイベントを処理できるメソッドを表します。
    /// </summary>
    /// <param name="sender">
    /// イベント送信者のオブジェクトです。
    /// </param>
    /// <param name="e">
    /// 認証終了時の情報を含むイベント データです。
    /// </param>
    public delegate void AuthenticationFormFinishEventHandler(object sender, AuthenticationFormFinishEventArgs e);
}
