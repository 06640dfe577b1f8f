// Stand-in for the Mastonet library (a Mastodon API client), which the package registry does not serve:
// only the members TweetLive calls, over real HTTPS to the instance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Mastonet.Entities;
using Newtonsoft.Json;

namespace Mastonet
{
    /// <summary>
    /// This stub's Scope defines only Read and Write; Mastonet's Scope also has Follow.
    /// </summary>
    [Flags]
    public enum Scope
    {
        Read = 1,
        Write = 2
    }

    public class MastodonClient
    {
        private const string Oob = "urn:ietf:wg:oauth:2.0:oob";

        private AppRegistration app;
        private HttpClient http = new HttpClient();

        public MastodonClient(AppRegistration appRegistration, Auth accessToken)
        {
            this.app = appRegistration;
            this.http.BaseAddress = new Uri("https://" + appRegistration.Instance + "/");
            if (accessToken != null)
                this.http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken.AccessToken);
        }

        public string OAuthUrl()
        {
            string scope = this.app.Scope.ToString().ToLower().Replace(",", "");
            return this.http.BaseAddress + "oauth/authorize?response_type=code&client_id=" + Uri.EscapeDataString(this.app.ClientId)
                + "&scope=" + Uri.EscapeDataString(scope) + "&redirect_uri=" + Uri.EscapeDataString(Oob);
        }

        public Task<Auth> ConnectWithCode(string code, string redirectUri)
        {
            return Read<Auth>(this.http.PostAsync("oauth/token", Form(
                Pair("grant_type", "authorization_code"), Pair("code", code), Pair("client_id", this.app.ClientId),
                Pair("client_secret", this.app.ClientSecret), Pair("redirect_uri", redirectUri ?? Oob))));
        }

        public Task<Account> GetCurrentUser()
        {
            return Read<Account>(this.http.GetAsync("api/v1/accounts/verify_credentials"));
        }

        public Task<Attachment> UploadMedia(Stream data, string fileName)
        {
            var content = new MultipartFormDataContent();
            content.Add(new StreamContent(data), "file", fileName);
            return Read<Attachment>(this.http.PostAsync("api/v1/media", content));
        }

        public Task<Status> PostStatus(string status, IEnumerable<long> mediaIds)
        {
            var pairs = new[] { Pair("status", status) }.Concat(mediaIds.Select(id => Pair("media_ids[]", id.ToString())));
            return Read<Status>(this.http.PostAsync("api/v1/statuses", Form(pairs.ToArray())));
        }

        public Task<Status> Reblog(long statusId)
        {
            return Read<Status>(this.http.PostAsync("api/v1/statuses/" + statusId + "/reblog", null));
        }

        private static KeyValuePair<string, string> Pair(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }

        private static HttpContent Form(params KeyValuePair<string, string>[] pairs)
        {
            return new FormUrlEncodedContent(pairs);
        }

        private static async Task<T> Read<T>(Task<HttpResponseMessage> request)
        {
            HttpResponseMessage response = await request.ConfigureAwait(false);
            string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + " " + body);
            return JsonConvert.DeserializeObject<T>(body);
        }
    }
}

namespace Mastonet.Entities
{
    public class AppRegistration
    {
        public string Instance { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public Scope Scope { get; set; }
    }

    public class Auth
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }

    /// <summary>
    /// Account, Attachment and Status here map only the JSON fields this program reads; Mastonet's
    /// entities map many more.
    /// </summary>
    public class Account
    {
        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("url")]
        public string ProfileUrl { get; set; }

        [JsonProperty("avatar")]
        public string AvatarUrl { get; set; }
    }

    public class Attachment
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }

    public class Status
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
