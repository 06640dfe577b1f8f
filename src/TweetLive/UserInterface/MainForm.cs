/*
 * Main window that lists the services, adds accounts and child accounts, and posts the typed track
 * through the selected account. The clients list lines up with ClientComboBox by index, and the
 * accounts list with AccountComboBox, so each pair must grow together. At startup, records from
 * Accounts.dat are rebuilt through each record's client. At closing, the file is overwritten with
 * records of the live accounts plus those that failed to restore, so a failed restore does not
 * drop an account. Every send result reaches the log through each account's SendFinished handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Tordadex.Applications.TweetLive.AccountSystem;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.NiconicoInstance;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.PixivInstance;
using Tordadex.Applications.TweetLive.AccountSystem.Mastodon.SocialInstance;
using Tordadex.Applications.TweetLive.PlayingInformations;
using Tordadex.AssemblyInformationUtility;

namespace Tordadex.Applications.TweetLive.UserInterface
{
    /// <summary>
    /// メインウィンドウです。
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Stored in the entry assembly's folder.
        /// </summary>
        private static readonly string AccountsPath = EntryAssemblyInformation.Dir + "\\Accounts.dat";

        private List<ITweetLiveClient> clients = new List<ITweetLiveClient>();
        private List<ITweetLiveAccount> accounts = new List<ITweetLiveAccount>();
        /// <summary>
        /// Records that failed to rebuild at startup, written back unchanged on closing.
        /// </summary>
        private List<TweetLiveReauthenticateData> unrestoredAccounts = new List<TweetLiveReauthenticateData>();
        /// <summary>
        /// The account and result of the last send, reused by ResendButton.
        /// </summary>
        private ITweetLiveAccount lastAccount;
        private ISendStateResult lastResult;

        private IContainer components = null;

        private ComboBox ClientComboBox;
        private PictureBox ClientIconPictureBox;
        private Button AddAccountButton;
        private ComboBox AccountComboBox;
        private PictureBox AccountIconPictureBox;
        private Button AddChildButton;
        private Button PostSyntaxButton;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox TitleTextBox;
        private TextBox ArtistTextBox;
        private TextBox AlbumTextBox;
        private TextBox ArtworkTextBox;
        private CheckBox ResendChildCheckBox;
        private CheckBox AttachArtworkCheckBox;
        private Button SendButton;
        private Button ResendButton;
        private TextBox LogTextBox;

        /// <summary>
        /// メインウィンドウを表示し、閉じられるまで実行します。
        /// </summary>
        public static void RunApplication()
        {
            Application.Run(new MainForm());
        }

        public MainForm()
        {
            this.InitializeComponent();

            this.clients.Add(new TweetLiveMastodonSocialClient());
            this.clients.Add(new TweetLiveMastodonNiconicoClient());
            this.clients.Add(new TweetLiveMastodonPixivClient());
            // Additional clients go after the three built-ins, in the same order as the combo
            // items added below.
            this.clients.AddRange(TweetLiveAccountUtility.AddtionalClients);

            // Attached before SelectedIndex is set to 0, so the first client's icon loads at
            // startup.
            this.ClientComboBox.SelectedIndexChanged += (sender, e) =>
                this.ClientIconPictureBox.Image = this.clients[this.ClientComboBox.SelectedIndex].GetServiceIcon();
            this.ClientComboBox.Items.AddRange(this.clients.Select(client => client.ServiceName).ToArray());
            this.ClientComboBox.SelectedIndex = 0;

            // Also fires when AddAccount selects a new entry, fetching that account's icon.
            this.AccountComboBox.SelectedIndexChanged += (sender, e) =>
                this.AccountIconPictureBox.Image = this.SelectedAccount.GetAccountIcon();

            // CreateAccount is passed uncalled, so any exception it throws is caught and logged
            // inside Create.
            this.AddAccountButton.Click += (sender, e) =>
                this.AddAccount(this.clients[this.ClientComboBox.SelectedIndex].CreateAccount);

            this.AddChildButton.Click += (sender, e) =>
            {
                ITweetLiveAccount parent = this.SelectedAccount;
                // The child is made by the parent's own client, found by ServiceId; it goes only
                // into ChildAccounts, not the accounts list, and is saved inside the parent's
                // record.
                ITweetLiveAccount child = parent == null ? null : this.Create(this.FindClient(parent.ServiceId).CreateAccount);
                if (child == null)
                    return;

                parent.ChildAccounts.Add(child);
                this.Log(child.Name + " を " + parent.Name + " の子アカウントに追加しました。");
            };

            this.PostSyntaxButton.Click += (sender, e) => this.SelectedAccount?.PostSyntax.UserSetting();

            this.SendButton.Click += (sender, e) =>
            {
                if (this.SelectedAccount == null)
                    return;

                try
                {
                    // An empty artwork path means no image; a file that fails to load throws here
                    // and lands in the log.
                    var state = new PlayState
                    {
                        Title = this.TitleTextBox.Text,
                        Artist = this.ArtistTextBox.Text,
                        Album = this.AlbumTextBox.Text,
                        Artwork = this.ArtworkTextBox.Text == "" ? null : Image.FromFile(this.ArtworkTextBox.Text)
                    };
                    this.lastAccount = this.SelectedAccount;
                    this.lastResult = this.lastAccount.SendState(state, this.ResendChildCheckBox.Checked, this.AttachArtworkCheckBox.Checked);
                }
                catch (Exception ex)
                {
                    this.Log(ex.Message);
                }
            };

            // Does nothing before the first send; the reblog outcome reaches the log through
            // SendFinished.
            this.ResendButton.Click += (sender, e) => this.lastAccount?.ResendState(this.lastResult);

            if (File.Exists(AccountsPath))
            {
                using (var stream = File.OpenRead(AccountsPath))
                {
                    // Each record is restored through AddAccount; on failure the record is kept,
                    // its innermost message is logged, and the exception is rethrown so Create
                    // also logs that the account was not added.
                    foreach (var data in (TweetLiveReauthenticateData[])new BinaryFormatter().Deserialize(stream))
                        this.AddAccount(() =>
                        {
                            try
                            {
                                return this.FindClient(data.ServiceId).Reauthenticate(data);
                            }
                            catch (Exception ex)
                            {
                                this.unrestoredAccounts.Add(data);
                                this.Log(ex.GetBaseException().Message);
                                throw;
                            }
                        });
                }
            }

            this.FormClosing += (sender, e) =>
            {
                // File.Create truncates, so the file holds exactly the records current at closing.
                using (var stream = File.Create(AccountsPath))
                    new BinaryFormatter().Serialize(stream, this.accounts.Select(account => account.GetReauthenticateData()).Concat(this.unrestoredAccounts).ToArray());
            };
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, giving null.
        /// </summary>
        private ITweetLiveAccount SelectedAccount => this.AccountComboBox.SelectedIndex < 0 ? null : this.accounts[this.AccountComboBox.SelectedIndex];

        private ITweetLiveClient FindClient(string serviceId)
        {
            // First throws InvalidOperationException when no client has the ID; the restore path
            // catches it inside its factory.
            return this.clients.First(client => client.ServiceId == serviceId);
        }

        /// <summary>
        /// Turns any exception from the factory into a logged message and a null result.
        /// </summary>
        private ITweetLiveAccount Create(Func<ITweetLiveAccount> create)
        {
            try
            {
                return create();
            }
            catch
            {
                this.Log("アカウントは追加されませんでした。");
                return null;
            }
        }

        private void AddAccount(Func<ITweetLiveAccount> create)
        {
            ITweetLiveAccount account = this.Create(create);
            if (account == null)
                return;

            // Logs each send; e.g. a successful post with boosts logs "name: 送信しました（子アカウントでブースト）
            // text".
            account.SendFinished += (sender, e) => this.Log(account.Name + ": "
                + (e.Result.SendResult ? "送信しました" : "送信に失敗しました")
                + (e.Result.ResendResult ? "（子アカウントでブースト）" : "") + " " + e.Result.PostText);
            this.accounts.Add(account);
            this.AccountComboBox.Items.Add(account.Name + " (" + account.ServiceName + ")");
            // Set last, after both the list and the combo hold the account, since it fires the
            // icon handler that reads SelectedAccount.
            this.AccountComboBox.SelectedIndex = this.accounts.Count - 1;
            this.Log(account.Name + " を追加しました。");
        }

        private void Log(string text)
        {
            this.LogTextBox.AppendText(text + Environment.NewLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ClientComboBox = new System.Windows.Forms.ComboBox();
            this.ClientIconPictureBox = new System.Windows.Forms.PictureBox();
            this.AddAccountButton = new System.Windows.Forms.Button();
            this.AccountComboBox = new System.Windows.Forms.ComboBox();
            this.AccountIconPictureBox = new System.Windows.Forms.PictureBox();
            this.AddChildButton = new System.Windows.Forms.Button();
            this.PostSyntaxButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TitleTextBox = new System.Windows.Forms.TextBox();
            this.ArtistTextBox = new System.Windows.Forms.TextBox();
            this.AlbumTextBox = new System.Windows.Forms.TextBox();
            this.ArtworkTextBox = new System.Windows.Forms.TextBox();
            this.ResendChildCheckBox = new System.Windows.Forms.CheckBox();
            this.AttachArtworkCheckBox = new System.Windows.Forms.CheckBox();
            this.SendButton = new System.Windows.Forms.Button();
            this.ResendButton = new System.Windows.Forms.Button();
            this.LogTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ClientComboBox
            // 
            this.ClientComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClientComboBox.Location = new System.Drawing.Point(12, 12);
            this.ClientComboBox.Name = "ClientComboBox";
            this.ClientComboBox.Size = new System.Drawing.Size(300, 20);
            this.ClientComboBox.TabIndex = 0;
            // 
            // ClientIconPictureBox
            // 
            this.ClientIconPictureBox.Location = new System.Drawing.Point(318, 14);
            this.ClientIconPictureBox.Name = "ClientIconPictureBox";
            this.ClientIconPictureBox.Size = new System.Drawing.Size(16, 16);
            this.ClientIconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // AddAccountButton
            // 
            this.AddAccountButton.Location = new System.Drawing.Point(340, 10);
            this.AddAccountButton.Name = "AddAccountButton";
            this.AddAccountButton.Size = new System.Drawing.Size(188, 23);
            this.AddAccountButton.TabIndex = 1;
            this.AddAccountButton.Text = "アカウント追加";
            // 
            // AccountComboBox
            // 
            this.AccountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AccountComboBox.Location = new System.Drawing.Point(12, 41);
            this.AccountComboBox.Name = "AccountComboBox";
            this.AccountComboBox.Size = new System.Drawing.Size(300, 20);
            this.AccountComboBox.TabIndex = 2;
            // 
            // AccountIconPictureBox
            // 
            this.AccountIconPictureBox.Location = new System.Drawing.Point(318, 43);
            this.AccountIconPictureBox.Name = "AccountIconPictureBox";
            this.AccountIconPictureBox.Size = new System.Drawing.Size(16, 16);
            this.AccountIconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // AddChildButton
            // 
            this.AddChildButton.Location = new System.Drawing.Point(340, 39);
            this.AddChildButton.Name = "AddChildButton";
            this.AddChildButton.Size = new System.Drawing.Size(91, 23);
            this.AddChildButton.TabIndex = 3;
            this.AddChildButton.Text = "子アカウント追加";
            // 
            // PostSyntaxButton
            // 
            this.PostSyntaxButton.Location = new System.Drawing.Point(437, 39);
            this.PostSyntaxButton.Name = "PostSyntaxButton";
            this.PostSyntaxButton.Size = new System.Drawing.Size(91, 23);
            this.PostSyntaxButton.TabIndex = 4;
            this.PostSyntaxButton.Text = "投稿の書式";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 75);
            this.label1.Name = "label1";
            this.label1.Text = "曲名";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 100);
            this.label2.Name = "label2";
            this.label2.Text = "アーティスト";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 125);
            this.label3.Name = "label3";
            this.label3.Text = "アルバム";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 150);
            this.label4.Name = "label4";
            this.label4.Text = "アートワーク";
            // 
            // TitleTextBox
            // 
            this.TitleTextBox.Location = new System.Drawing.Point(100, 72);
            this.TitleTextBox.Name = "TitleTextBox";
            this.TitleTextBox.Size = new System.Drawing.Size(428, 19);
            this.TitleTextBox.TabIndex = 5;
            // 
            // ArtistTextBox
            // 
            this.ArtistTextBox.Location = new System.Drawing.Point(100, 97);
            this.ArtistTextBox.Name = "ArtistTextBox";
            this.ArtistTextBox.Size = new System.Drawing.Size(428, 19);
            this.ArtistTextBox.TabIndex = 6;
            // 
            // AlbumTextBox
            // 
            this.AlbumTextBox.Location = new System.Drawing.Point(100, 122);
            this.AlbumTextBox.Name = "AlbumTextBox";
            this.AlbumTextBox.Size = new System.Drawing.Size(428, 19);
            this.AlbumTextBox.TabIndex = 7;
            // 
            // ArtworkTextBox
            // 
            this.ArtworkTextBox.Location = new System.Drawing.Point(100, 147);
            this.ArtworkTextBox.Name = "ArtworkTextBox";
            this.ArtworkTextBox.Size = new System.Drawing.Size(428, 19);
            this.ArtworkTextBox.TabIndex = 8;
            // 
            // ResendChildCheckBox
            // 
            this.ResendChildCheckBox.AutoSize = true;
            this.ResendChildCheckBox.Location = new System.Drawing.Point(12, 176);
            this.ResendChildCheckBox.Name = "ResendChildCheckBox";
            this.ResendChildCheckBox.TabIndex = 9;
            this.ResendChildCheckBox.Text = "子アカウントでブースト";
            // 
            // AttachArtworkCheckBox
            // 
            this.AttachArtworkCheckBox.AutoSize = true;
            this.AttachArtworkCheckBox.Checked = true;
            this.AttachArtworkCheckBox.Location = new System.Drawing.Point(200, 176);
            this.AttachArtworkCheckBox.Name = "AttachArtworkCheckBox";
            this.AttachArtworkCheckBox.TabIndex = 10;
            this.AttachArtworkCheckBox.Text = "アートワークを添付";
            // 
            // SendButton
            // 
            this.SendButton.Location = new System.Drawing.Point(340, 172);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(91, 23);
            this.SendButton.TabIndex = 11;
            this.SendButton.Text = "送信";
            // 
            // ResendButton
            // 
            this.ResendButton.Location = new System.Drawing.Point(437, 172);
            this.ResendButton.Name = "ResendButton";
            this.ResendButton.Size = new System.Drawing.Size(91, 23);
            this.ResendButton.TabIndex = 12;
            this.ResendButton.Text = "再送信";
            // 
            // LogTextBox
            // 
            this.LogTextBox.Location = new System.Drawing.Point(12, 204);
            this.LogTextBox.Multiline = true;
            this.LogTextBox.Name = "LogTextBox";
            this.LogTextBox.ReadOnly = true;
            this.LogTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LogTextBox.Size = new System.Drawing.Size(516, 150);
            this.LogTextBox.TabIndex = 13;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 366);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ClientComboBox, this.ClientIconPictureBox, this.AddAccountButton,
            this.AccountComboBox, this.AccountIconPictureBox, this.AddChildButton, this.PostSyntaxButton,
            this.label1, this.label2, this.label3, this.label4,
            this.TitleTextBox, this.ArtistTextBox, this.AlbumTextBox, this.ArtworkTextBox,
            this.ResendChildCheckBox, this.AttachArtworkCheckBox, this.SendButton, this.ResendButton, this.LogTextBox});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "TweetLive";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
