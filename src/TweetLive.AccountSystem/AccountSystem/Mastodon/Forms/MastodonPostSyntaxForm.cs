/*
 * Modal dialog for editing a post template: the label lists the three placeholders, the text box
 * starts with the template passed in, and OK or Enter closes it with DialogResult.OK, after which
 * the caller reads Format.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.AccountSystem.Mastodon.Forms
{
    /// <summary>
    /// ポストの書式を編集するウィンドウです。
    /// </summary>
    public class MastodonPostSyntaxForm : Form
    {
        private IContainer components = null;

        private Label label1;
        private TextBox FormatTextBox;
        private Button OkButton;

        /// <summary>
        /// 編集した書式です。
        /// </summary>
        public string Format => this.FormatTextBox.Text;

        public MastodonPostSyntaxForm(string format)
        {
            this.InitializeComponent();

            // Set after InitializeComponent, since the text box exists only from then.
            this.FormatTextBox.Text = format;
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
            this.label1 = new System.Windows.Forms.Label();
            this.FormatTextBox = new System.Windows.Forms.TextBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "{Title} 曲名　{Artist} アーティスト　{Album} アルバム";
            // 
            // FormatTextBox
            // 
            this.FormatTextBox.Location = new System.Drawing.Point(12, 36);
            this.FormatTextBox.Name = "FormatTextBox";
            this.FormatTextBox.Size = new System.Drawing.Size(360, 19);
            this.FormatTextBox.TabIndex = 1;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(297, 64);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            // 
            // MastodonPostSyntaxForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 99);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.FormatTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MastodonPostSyntaxForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "投稿の書式";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
