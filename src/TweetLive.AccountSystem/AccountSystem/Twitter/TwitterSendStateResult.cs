/*
 * Immutable outcome of one send: whether the post succeeded, whether every child reblog succeeded,
 * the text sent, and the status ID that ResendState reblogs, or -1 after a failed post.
 */
namespace Tordadex.Applications.TweetLive.AccountSystem.Twitter
{
    /// <summary>
    /// 送信の結果と、送信したポストのIDです。
    /// </summary>
    public class TwitterSendStateResult : ISendStateResult
    {
        public TwitterSendStateResult(bool sendResult, bool resendResult, string postText, long statusId)
        {
            this.SendResult = sendResult;
            this.ResendResult = resendResult;
            this.PostText = postText;
            this.StatusId = statusId;
        }

        public bool SendResult { get; }

        public bool ResendResult { get; }

        public string PostText { get; }

        /// <summary>
        /// 送信したポストのIDです。送信していない場合は-1です。
        /// </summary>
        public long StatusId { get; }
    }
}
