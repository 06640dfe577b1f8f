namespace Tordadex.Applications.TweetLive.AccountSystem
{
    /// <summary>
    /// This is what SendState returns, and the same object is later passed to ResendState.
    /// </summary>
    public interface ISendStateResult
    {
        /// <summary>
        /// アカウントインスタンスから状態が送信されたかどうかを取得します。
        /// </summary>
        bool SendResult { get; }

        /// <summary>
        /// アカウントインスタンスから子アカウントの再送信が行われたかどうかを取得します。
        /// </summary>
        bool ResendResult { get; }

        /// <summary>
        /// 送信に使用したポストの本文を取得します。
        /// </summary>
        string PostText { get; }
    }
}
