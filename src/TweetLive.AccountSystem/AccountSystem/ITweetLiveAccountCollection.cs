/*
 * Declares the list type that holds accounts (also used for child accounts), the event data that
 * carries one send result to SendFinished handlers, and the serializable base record from which an
 * account is later rebuilt, chosen by its ServiceId.
 */
using System;
using Tordadex.Collections;

namespace Tordadex.Applications.TweetLive.AccountSystem
{
    /// <summary>
    /// アカウントのコレクションです。
    /// </summary>
    public class ITweetLiveAccountCollection : NativeExtendableList<ITweetLiveAccount>
    {
    }

    /// <summary>
    /// 送信が終了したときのイベントのデータです。
    /// </summary>
    public class ITweetLiveAccountSendFinishedEventArgs : EventArgs
    {
        public ITweetLiveAccountSendFinishedEventArgs(ISendStateResult result)
        {
            this.Result = result;
        }

        /// <summary>
        /// 送信の結果です。
        /// </summary>
        public ISendStateResult Result { get; }
    }

    /// <summary>
    /// アカウントの再認証に必要なデータです。
    /// </summary>
    [Serializable]
    public class TweetLiveReauthenticateData
    {
        /// <summary>
        /// 対象のサービスを示すIDです。
        /// </summary>
        public string ServiceId { get; set; }
    }
}
