/*
 * Tests for the Mastodon account system, in two groups. AccountSystemTests needs no network: it
 * checks the post syntax, loading a client from a setting archive, the type checks of
 * Reauthenticate and the debug account. InstanceTests sign in against a Mastodon instance at
 * localhost:8443. They drive the sign-in window with a Windows Forms timer. LoadClient builds a
 * temporary zip with one setting entry, and both groups use it to get a client.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Mastonet;
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.Applications.TweetLive.AccountSystem.Debug;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.Forms;
using Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon;
using Tordadex.Applications.TweetLive.PlayingInformations;
using Tordadex.Applications.TweetLive.UserInterface;
using Tordadex.AssemblyInformationUtility;
using Tordadex.StreamArchive;
using Xunit;

namespace Tordadex.Applications.TweetLive.Tests
{
    public class AccountSystemTests
    {
        /// <summary>
        /// Title, artist and album are all set so the default format can fill every field.
        /// </summary>
        public static readonly PlayState State = new PlayState { Title = "曲", Artist = "歌手", Album = "盤" };

        /// <summary>
        /// The setting text is one value per line: instance host, consumer key, consumer secret and
        /// service id, as the test of LoadFromArchive checks. The using blocks must end before
        /// LoadFromArchive so the zip is written out and closed. The ArchiveReader is left open.
        /// </summary>
        public static TweetLiveMastodonGereralClient LoadClient(string setting)
        {
            string path = Path.GetTempFileName();
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry(MastodonAddonUtility.SettingEntryName).Open()))
                writer.Write(setting);
            return MastodonAddonUtility.LoadFromArchive(new ArchiveReader(path));
        }

        [Fact]
        public void DefaultSyntaxFillsItsFormatFromThePlayState()
        {
            // The default format gives "#NowPlaying title / artist (album)", here "#NowPlaying 曲 /
            // 歌手 (盤)".
            Assert.Equal("#NowPlaying 曲 / 歌手 (盤)", TweetLiveMastodonGeneralPostSyntax.GetDefault("id").GetPostText(State));
        }

        [Fact]
        public void DeserializePostProcessGivesAMissingFormatTheDefault()
        {
            // A null format stands for a syntax deserialized without one; DeserializePostProcess
            // must fill in DefaultFormat.
            var syntax = new TweetLiveMastodonGeneralPostSyntax("id", null);
            syntax.DeserializePostProcess();
            Assert.Equal(TweetLiveMastodonGeneralPostSyntax.DefaultFormat, syntax.Format);
        }

        [Fact]
        public void ReauthenticateRefusesDataOfAnotherServiceOrType()
        {
            var client = LoadClient("example.org\nid\nsecret\nservice");
            // The data type matches but the ServiceId differs from "service", so it is refused.
            Assert.Throws<TordadexArgumentException>(() => client.Reauthenticate(new TweetLiveMastodonGeneralReauthenticateData { ServiceId = "other" }));
            // The ServiceId matches but the data is the base type, not the Mastodon one, so it is
            // refused too.
            Assert.Throws<TordadexArgumentException>(() => client.Reauthenticate(new TweetLiveReauthenticateData { ServiceId = "service" }));
        }

        [Fact]
        public void LoadFromArchiveReadsTheSettingAndABrokenArchiveThrows()
        {
            // CRLF endings and a trailing newline still give exactly four clean values.
            var client = LoadClient("example.org\r\nid\r\nsecret\r\nservice\r\n");
            Assert.Equal(new[] { "example.org", "id", "secret", "service" }, new[] { client.InstanceHost, client.ConsumerKey, client.ConsumerSecret, client.ServiceId });
            // Two lines are too few for a setting, so loading throws.
            Assert.ThrowsAny<Exception>(() => LoadClient("example.org\nid"));
            // GetTempFileName makes an empty file, which is not a valid zip.
            string notAnArchive = Path.GetTempFileName();
            Assert.ThrowsAny<Exception>(() => MastodonAddonUtility.LoadFromArchive(new ArchiveReader(notAnArchive)));
        }

        [Fact]
        public void DebugAccountSendsNothing()
        {
            // SendResult is false even with both flags true.
            Assert.False(new TweetLiveDebugAccount("debug").SendState(State, true, true).SendResult);
        }
    }

    public class InstanceTests
    {
        /// <summary>
        /// Loaded once, when the type is first used, and shared by every test here; the service id
        /// is "localhost".
        /// </summary>
        private static readonly TweetLiveMastodonGereralClient Client = AccountSystemTests.LoadClient("localhost:8443\ntweetlive\nsecret\nlocalhost");

        private static TweetLiveMastodonGeneralAccount SignIn(Action<Form> authenticate)
        {
            // A Windows Forms timer ticks only while a message loop runs, so the tick comes inside
            // CreateAccount while its auth window is open. The 100 ms delay gives that window time
            // to appear. Stopping first makes the callback run once. Single throws unless exactly
            // one MastodonAuthForm is open.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                authenticate(Application.OpenForms.OfType<MastodonAuthForm>().Single());
            };
            timer.Start();
            return (TweetLiveMastodonGeneralAccount)Client.CreateAccount();
        }

        private static TweetLiveMastodonGeneralAccount SignIn()
        {
            return SignIn(form =>
            {
                // The OAuth page is fetched with a bare WebClient. Index 1 of the split is the
                // text between the first "<code>" and "</code>", which is typed in as the auth
                // code.
                string page = new WebClient().DownloadString(new MastodonClient(Client.GetMastodonClientAppRegistration(), null).OAuthUrl());
                form.Controls["CodeTextBox"].Text = page.Split(new[] { "<code>", "</code>" }, StringSplitOptions.None)[1];
                ((Button)form.Controls["AuthButton"]).PerformClick();
            });
        }

        [Fact]
        public void AddAccountSignsInAndClosingTheAuthWindowAddsNone()
        {
            var account = SignIn();
            Assert.StartsWith("user", account.Name);
            Assert.NotNull(account.GetAccountIcon());
            // Closing the window instead of authorizing makes CreateAccount throw, so no account
            // is returned.
            Assert.ThrowsAny<Exception>(() => SignIn(form => form.Close()));
        }

        [Fact]
        public void PostAttachesTheArtworkAndRaisesSendFinished()
        {
            var account = SignIn();
            ISendStateResult finished = null;
            // Records the result passed to SendFinished, so it can be checked as the same object
            // SendState returns.
            account.SendFinished += (sender, e) => finished = e.Result;
            var state = new PlayState { Title = "曲", Artwork = new Bitmap(8, 8) };
            var result = account.SendState(state, false, true);
            Assert.True(result.SendResult);
            Assert.Equal(account.PostSyntax.GetPostText(state), result.PostText);
            Assert.Same(result, finished);
            // This account has no child accounts, and its resend reports false.
            Assert.False(account.ResendState(result).ResendResult);
        }

        [Fact]
        public void ChildAccountBoostsAtSendingAndAtResend()
        {
            var parent = SignIn();
            parent.ChildAccounts.Add(SignIn());
            // With one child account added, the send reports ResendResult true, and resending the
            // same result again also succeeds.
            var result = parent.SendState(AccountSystemTests.State, true, false);
            Assert.True(result.ResendResult);
            Assert.True(parent.ResendState(result).ResendResult);
        }

        [Fact]
        public void ReauthenticateRestoresTheAccountAndItsChild()
        {
            var parent = SignIn();
            parent.ChildAccounts.Add(SignIn());
            var saved = new MemoryStream();
            // The reauthenticate data of the parent and its child must survive a BinaryFormatter
            // round trip. The restored account is then checked against the original by name and by
            // child.
            new BinaryFormatter().Serialize(saved, parent.GetReauthenticateData());
            saved.Position = 0;
            var restored = (TweetLiveMastodonGeneralAccount)Client.Reauthenticate((TweetLiveReauthenticateData)new BinaryFormatter().Deserialize(saved));
            Assert.Equal(parent.Name, restored.Name);
            Assert.Equal(parent.ChildAccounts[0].Name, restored.ChildAccounts[0].Name);
            Assert.True(restored.SendState(AccountSystemTests.State, true, false).ResendResult);
        }

        [Fact]
        public void MainFormKeepsAnAccountThatCanNotBeRestoredAtStart()
        {
            // Port 1 makes this client's instance unreachable. AddtionalClients is static, so the
            // client stays registered for later tests.
            TweetLiveAccountUtility.AddtionalClients.Add(AccountSystemTests.LoadClient("localhost:1\ntweetlive\nsecret\nunreachable"));
            // The test writes a saved account here for MainForm to find at start, then checks the
            // file after the form closes.
            string path = EntryAssemblyInformation.Dir + "\\Accounts.dat";
            using (var stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, new TweetLiveReauthenticateData[] { new TweetLiveMastodonGeneralReauthenticateData { ServiceId = "unreachable", AccessToken = "token" } });
            using (var form = new MainForm())
            {
                form.Show();
                form.Close();
            }
            using (var stream = File.OpenRead(path))
                Assert.Equal("token", ((TweetLiveMastodonGeneralReauthenticateData)((TweetLiveReauthenticateData[])new BinaryFormatter().Deserialize(stream)).Single()).AccessToken);
            File.Delete(path);
        }
    }
}
