// Stand-in for the Facebook SDK's FB class. This is a sign-in stand-in: nothing leaves the
// machine. Login grants the asked permissions to a local user; shares and photo uploads succeed
// and are kept in s_lShares and s_lUploads, where a test or the Player can show them.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public class SharedLink
    {
        public System.Uri m_Link;
        public string m_szTitle;
        public string m_szDescription;
    }

    public class UploadedPhoto
    {
        public string m_szQuery;
        public byte[] m_aPng;
    }

    public static class FB
    {
        private const string LOCAL_USER_ID = "local-user";

        private static bool s_bInitialized = false;
        private static int s_nPosts = 0;

        public static List<SharedLink> s_lShares = new List<SharedLink>();
        public static List<UploadedPhoto> s_lUploads = new List<UploadedPhoto>();

        public static bool IsInitialized
        {
            get { return s_bInitialized; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        // Tests only: logs out and forgets every share and upload. Initialisation is kept, as
        // the SDK is started once per run.
        public static void Reset()
        {
            AccessToken.CurrentAccessToken = null;
            s_lShares.Clear();
            s_lUploads.Clear();
        }

        /// <summary>
        /// Unlike the SDK, which finishes initialising later, this calls onInit at once inside
        /// Init, and onHideUnity is never called.
        /// </summary>
        public static void Init(InitDelegate onInit, HideUnityDelegate onHideUnity)
        {
            s_bInitialized = true;
            if (onInit != null)
            {
                onInit();
            }
        }

        /// <summary>
        /// This body is empty, while the SDK's ActivateApp logs an app activation event to
        /// Facebook.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Every asked permission is granted with no dialog, so the login is never declined or
            // cancelled, unlike in the SDK.
            AccessToken.CurrentAccessToken = new AccessToken(LOCAL_USER_ID, permissions);
            if (callback != null)
            {
                callback(new Result());
            }
        }

        public static void ShareLink(System.Uri contentURL, string contentTitle, string contentDescription, System.Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            SharedLink share = new SharedLink();
            share.m_Link = contentURL;
            share.m_szTitle = contentTitle;
            share.m_szDescription = contentDescription;
            s_lShares.Add(share);

            s_nPosts++;
            Result result = new Result();
            result.PostId = LOCAL_USER_ID + "_" + s_nPosts;
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            byte[] image = null;
            if (formData != null)
            {
                foreach (byte[] contents in formData.m_BinaryData.Values)
                {
                    if (contents != null && contents.Length > 0)
                    {
                        image = contents;
                        break;
                    }
                }
            }

            Result result = new Result();
            if (image == null)
            {
                result.Error = "No image in the upload";
            }
            else
            {
                UploadedPhoto upload = new UploadedPhoto();
                upload.m_szQuery = query;
                upload.m_aPng = image;
                s_lUploads.Add(upload);
            }
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
