/*
 * Lets the user authorize on a Mastodon instance inside an embedded browser, then passes the
 * resulting access token to listeners. StartAuthenticate must run first: it builds the Mastonet
 * client from the caller's app registration and opens the OAuth page. Each page load tries to copy
 * the code shown in the page's code element into the text box. The button exchanges that code for
 * a token on a worker thread. AuthenticateFinish is raised with the token on success, or with
 * Cancel set if the window closes before that.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Mastonet;
using Mastonet.Entities;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon.Forms
{
    public class MastodonAuthForm : Form
    {
        /// <summary>
        /// Null until StartAuthenticate runs, and the button handler throws while it is still null.
        /// </summary>
        private MastodonClient mastoClient;

        /// <summary>
        /// Set only once a token is obtained, so closing the window afterwards reports no
        /// cancellation.
        /// </summary>
        private bool finished;

        private IContainer components = null;

        private WebBrowser mainBrowser;
        private Label label1;
        private TextBox CodeTextBox;
        private Button AuthButton;

        /// <summary>
        /// 認証が終わ俺た時に行われるイベントです。
        /// </summary>
        public event AuthenticationFormFinishEventHandler AuthenticateFinish;

        public MastodonAuthForm()
        {
            this.InitializeComponent();

            this.mastoClient = null;

            this.finished = false;

            // With an empty handler attached, the event can be raised without a null check.
            this.AuthenticateFinish = (sender, e) => { };

            this.mainBrowser.Navigated += (sender, e) =>
            {
                // Once the box holds three or more characters, later page loads leave it alone, so
                // a scraped or typed code is kept.
                if (this.CodeTextBox.Text.Length >= 3)
                {
                    return;
                }

                string text = this.mainBrowser.DocumentText;

                try
                {
                    // Line breaks are removed first because '\n' is then used as the split marker.
                    // For example, "x<code>AB1</code>y" gives "AB1</code>y" and then "AB1". On a
                    // page with no <code>, index 1 is out of range, and the empty catch leaves the
                    // box unchanged.
                    text = text.Replace("\r\n", "\n").Replace("\n", "");
                    text = text.Replace("<code>", "\n").Split('\n')[1];
                    text = text.Replace("</code>", "\n").Split('\n')[0];
                    this.CodeTextBox.Text = text;
                }
                catch
                {

                }
            };

            this.FormClosed += (sender, e) =>
            {
                if (this.finished)
                {
                    return;
                }

                this.AuthenticateFinish(
                    this,
                    new AuthenticationFormFinishEventArgs()
                    {
                        Cancel = true
                    }
                 );
            };

            this.AuthButton.Click += (sender, e) =>
            {
                if (this.CodeTextBox.Text == "")
                {
                    MessageBox.Show("テキストボックスへコードを入力してください。");
                    return;
                }

                // This check is outside the try, so a calling-order error escapes the handler
                // instead of showing the failure message.
                if (this.mastoClient == null)
                {
                    throw new Exception("StartAuthenticateを先に実行したか確認してください。");
                }

                string code = this.CodeTextBox.Text;

                try
                {
                    // The form stays disabled during the exchange, and the finally block
                    // re-enables it on every path.
                    this.Enabled = false;

                    Auth tokenTaskResult = null;

                    // The request runs on its own thread while this handler polls until that
                    // thread ends. Any failure there leaves tokenTaskResult null.
                    var trd = new Thread(
                        () =>
                        {
                            try
                            {
                                var task = this.mastoClient.ConnectWithCode(code, null);

                                task.Wait();

                                tokenTaskResult = task.Result;
                            }
                            catch
                            {
                                tokenTaskResult = null;
                            }
                        }
                    );

                    trd.Start();

                    while (trd.IsAlive) Thread.Sleep(1);

                    // A null result throws here, and the catch below then shows the failure
                    // message with the code that was tried.
                    string accessToken = tokenTaskResult.AccessToken;

                    // Set before raising the event, so a listener that closes the form does not
                    // also trigger the Cancel notification.
                    this.finished = true;
                    this.Enabled = true;

                    this.AuthenticateFinish(
                        this,
                        new AuthenticationFormFinishEventArgs()
                        {
                            Cancel = false,
                            Token = new TweetLiveMastodonGeneralAccessToken(accessToken)
                        }
                    );
                }
                catch
                {
                    MessageBox.Show($"認証に失敗しました。コードが正しいかお確かめください。\n{code}");
                    return;
                }
                finally
                {
                    this.Enabled = true;
                }
            };
        }

        /// <summary>
        /// 認証ページを開きます。
        /// </summary>
        /// <param name="client">
        /// 認証に使用するクライアントです。
        /// </param>
        public void StartAuthenticate(TweetLiveMastodonGereralClient client)
        {
            var appRegi = client.GetMastodonClientAppRegistration();

            this.mastoClient = new MastodonClient(appRegi, null);

            string authUrl = this.mastoClient.OAuthUrl();

            this.mainBrowser.Navigate(authUrl, null, null, "Cookie: dummy=hoge");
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
            this.mainBrowser = new System.Windows.Forms.WebBrowser();
            this.label1 = new System.Windows.Forms.Label();
            this.CodeTextBox = new System.Windows.Forms.TextBox();
            this.AuthButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainBrowser
            // 
            this.mainBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainBrowser.Location = new System.Drawing.Point(12, 12);
            this.mainBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mainBrowser.Name = "mainBrowser";
            this.mainBrowser.Size = new System.Drawing.Size(844, 488);
            this.mainBrowser.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 521);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "認証用コードを入力して下しあ";
            // 
            // CodeTextBox
            // 
            this.CodeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CodeTextBox.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.CodeTextBox.Location = new System.Drawing.Point(190, 514);
            this.CodeTextBox.Name = "CodeTextBox";
            this.CodeTextBox.Size = new System.Drawing.Size(541, 23);
            this.CodeTextBox.TabIndex = 2;
            // 
            // AuthButton
            // 
            this.AuthButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.AuthButton.Location = new System.Drawing.Point(737, 514);
            this.AuthButton.Name = "AuthButton";
            this.AuthButton.Size = new System.Drawing.Size(119, 26);
            this.AuthButton.TabIndex = 3;
            this.AuthButton.Text = "認証";
            this.AuthButton.UseVisualStyleBackColor = true;
            // 
            // MastodonAuthForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(868, 552);
            this.Controls.Add(this.AuthButton);
            this.Controls.Add(this.CodeTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mainBrowser);
            this.MaximizeBox = false;
            this.Name = "MastodonAuthForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "マストドン認証";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// 認証ウィンドウが認証完了イベントを発火させたときに返すデータを格納するためのクラスです。
    /// </summary>
    public class AuthenticationFormFinishEventArgs
    {
        private bool cancel;
        private Uri latestUrl;

        private Uri callBackUrl;

        private TweetLiveMastodonGeneralAccessToken token;

        /// <summary>
        /// 認証プロセスがキャンセルされたかどうかを指定、取得します。
        /// </summary>
        public bool Cancel
        {
            set => this.cancel = value;
            get => this.cancel;
        }

        /// <summary>
        /// 認証に使用したページの最新のURLを指定、取得します。
        /// </summary>
        public Uri LatestUrl
        {
            set => this.latestUrl = value;
            get => this.latestUrl;
        }

        /// <summary>
        /// 認証が完了した場合にコールバックされたURLを指定、取得します。
        /// </summary>
        public Uri CallBackUrl
        {
            set => this.callBackUrl = value;
            get => this.callBackUrl;
        }

        public TweetLiveMastodonGeneralAccessToken Token
        {
            set => this.token = value;
            get => this.token;
        }


        /// <summary>
        /// 初期化します。
        /// </summary>
        public AuthenticationFormFinishEventArgs()
        {
            // The token defaults to the empty token, so the cancellation raised on close carries
            // it instead of null.
            this.cancel = false;
            this.token = TweetLiveMastodonGeneralAccessToken.GetEmpty();
        }
    }

    /// <summary>
    /// 認証が終了したことを通知するためのイベントを処理できるメソッドを表します。
    /// </summary>
    /// <param name="sender">
    /// イベント送信者のオブジェクトです。
    /// </param>
    /// <param name="e">
    /// 認証終了時の情報を含むイベント データです。
    /// </param>
    public delegate void AuthenticationFormFinishEventHandler(object sender, AuthenticationFormFinishEventArgs e);
}
