/*
 * Holds one serializable post template per service and turns a PlayState into post text by
 * substituting {Title}, {Artist} and {Album}. UserSetting edits the template in place through the
 * dialog, and DeserializePostProcess restores the default when a deserialized template is null or
 * empty.
 */
using System;
using System.Windows.Forms;

using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.Forms;
using Tordadex.Applications.TweetLive.PlayingInformations;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon
{
    [Serializable]
    public class TweetLiveMastodonGeneralPostSyntax : IPostSyntax
    {
        public static readonly string DefaultFormat = "#NowPlaying {Title} / {Artist} ({Album})";

        private string serviceId;
        private string format;

        public string ServiceId
        {
            get
            {
                return serviceId;
            }
        }

        public string Format
        {
            get
            {
                return format;
            }
        }

        public TweetLiveMastodonGeneralPostSyntax(string serviceId, string format)
        {
            this.serviceId = serviceId;
            this.format = format;
        }

        public static TweetLiveMastodonGeneralPostSyntax GetDefault(string serviceId)
        {
            return new TweetLiveMastodonGeneralPostSyntax(serviceId, DefaultFormat);
        }

        public string GetPostText(PlayState playState)
        {
            // E.g. the default template with Title A, Artist B and Album C gives "#NowPlaying A /
            // B (C)"; replacements run in order, so a title that itself contains {Artist} is
            // substituted too.
            return format.Replace("{Title}", playState.Title).Replace("{Artist}", playState.Artist).Replace("{Album}", playState.Album);
        }

        public void UserSetting()
        {
            using (var form = new MastodonPostSyntaxForm(format))
            {
                // Any other result, such as closing the window, keeps the old template.
                if (form.ShowDialog() == DialogResult.OK)
                    format = form.Format;
            }
        }

        public void DeserializePostProcess()
        {
            if (string.IsNullOrEmpty(format))
                format = DefaultFormat;
        }
    }
}
