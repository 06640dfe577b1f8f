using Tordadex.Applications.TweetLive.PlayingInformations;

namespace Tordadex.Applications.TweetLive.AccountSystem
{
    /// <summary>
    /// 再生状態からポストの本文を生成する構文解析の機能を定義します。
    /// </summary>
    public interface IPostSyntax
    {
        /// <summary>
        /// 構文解析のオブジェクトがどのサービスの為の構文解析であるかを示すIDを取得します。
        /// </summary>
        string ServiceId { get; }

        /// <summary>
        /// 指定した再生状態の内容から、解析した構文を取得します。
        /// </summary>
        string GetPostText(PlayState playState);

        /// <summary>
        /// UIでの設定が必要な際に呼び出してください。
        /// </summary>
        void UserSetting();
    }
}
