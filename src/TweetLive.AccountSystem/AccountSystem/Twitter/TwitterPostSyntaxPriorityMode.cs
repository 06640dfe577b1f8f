/*
 * Combinable flags choosing what post-text parsing gives priority to; for example, ProtectTag |
 * ProtectArtwork equals 12.
 */
using System;

namespace Tordadex.Applications.TweetLive.AccountSystem.Twitter
{
    /// <summary>
    /// ポストされるテキストの構文解析時の優先モードを示します。
    /// </summary>
    [Flags]
    public enum TwitterPostSyntaxPriorityMode
    {
        Normal = 1 << 1,

        ProtectTag = 1 << 2,

        ProtectArtwork = 1 << 3
    }
}
