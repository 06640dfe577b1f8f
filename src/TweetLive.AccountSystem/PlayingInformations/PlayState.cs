/*
 * Track to post: three text fields substituted into the template, plus an optional image uploaded
 * as PNG when artwork is attached.
 */
using System.Drawing;

namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// 再生中の曲の状態です。
    /// </summary>
    public class PlayState
    {
        public string Title { get; set; }

        public string Artist { get; set; }

        public string Album { get; set; }

        /// <summary>
        /// アートワークです。無い場合はnullです。
        /// </summary>
        public Image Artwork { get; set; }
    }
}
