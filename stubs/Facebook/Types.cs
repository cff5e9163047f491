// Stand-ins for the Facebook SDK's delegates, results, access token and HttpMethod
// (Facebook.Unity). The sign-in stand-in in FB.cs fills them in.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface ILoginResult
    {
    }

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string PostId { get; }
    }

    public interface IGraphResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public class AccessToken
    {
        private string m_szUserId;
        private List<string> m_lPermissions;

        public static AccessToken CurrentAccessToken { get; internal set; }

        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            m_szUserId = userId;
            m_lPermissions = new List<string>(permissions);
        }

        public string UserId
        {
            get { return m_szUserId; }
        }

        public IEnumerable<string> Permissions
        {
            get { return m_lPermissions; }
        }
    }

    // One answer type for every call; never cancelled, since no one is asked anything here.
    internal class Result : ILoginResult, IShareResult, IGraphResult
    {
        public bool Cancelled { get; set; }
        public string Error { get; set; }
        public string PostId { get; set; }
    }
}
