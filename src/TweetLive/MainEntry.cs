/*
 * Writes the bundled readme next to the executable, then loads every .mcd archive in the
 * MastodonSettings folder and appends the parsed Mastodon client settings to a shared static list.
 * The main window starts only after loading succeeds. Any loading error shows a message and exits
 * with code -1.
 */
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon;
using Tordadex.Applications.TweetLive.UserInterface;
using Tordadex.AssemblyInformationUtility;
using Tordadex.StreamArchive;
using System;
using System.IO;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive
{
    /// <summary>
    /// メインクラスです。
    /// </summary>
    public static class MainEntry
    {
        /// <summary>
        /// アプリケーションのエントリポイントです。
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        public static void Main(string[] args)
        {
            File.WriteAllText(EntryAssemblyInformation.Dir + "\\Readme.txt", Properties.Resources.Readme, System.Text.Encoding.UTF8);

            try
            {
                var addon_dir = EntryAssemblyInformation.Dir + "\\MastodonSettings";
                // A missing folder is not an error; startup simply continues with no added
                // clients.
                if (Directory.Exists(addon_dir))
                {
                    foreach (string arch in Directory.GetFiles(addon_dir))
                    {
                        // The comparison ignores case, so ".MCD" also matches.
                        if (Path.GetExtension(arch).ToLower() != ".mcd")
                            continue;

                        var cd = new ArchiveReader(arch);
                        var addon = MastodonAddonUtility.LoadFromArchive(cd);
                        TweetLiveAccountUtility.AddtionalClients.Add(addon);
                        // Close runs only on success; on an exception, control goes to the catch,
                        // which exits anyway.
                        cd.Close();
                    }
                }
            }
            catch
            {
                // One bad file aborts the whole startup rather than being skipped.
                System.Windows.Forms.MessageBox.Show("マストドンの接続設定ファイルの読み込みに失敗しました。");
                Environment.Exit(-1);
            }


            Application.EnableVisualStyles();

            MainForm.RunApplication();

            Environment.Exit(0);
        }
    }
}
