// Stand-in for the Facebook SDK (not rebuilt): nothing is sent; each call prints what it was asked
// as a line starting "[fb]" and calls back at once with no error.
using System;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        POST
    }

    public class FBResult
    {
        public string Error;
    }

    public static class FB
    {
        public static bool IsLoggedIn { get; set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Console.WriteLine("[fb] init");
            onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            Console.WriteLine("[fb] login " + scope);
            // Login succeeds at once with any scope and no prompt; the real SDK asks the user, and
            // a login can be cancelled or fail.
            IsLoggedIn = true;
            callback(new FBResult());
        }

        public static void Feed(string toId, string link, string linkCaption, string linkName, string linkDescription,
                                string picture, string mediaSource, string actionName, string actionLink, string reference,
                                object properties, FacebookDelegate callback)
        {
            Console.WriteLine("[fb] feed " + link + " \"" + linkName + "\"");
            callback(new FBResult());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
        {
            Console.WriteLine("[fb] api " + method + " " + query + (formData == null ? "" : " " + string.Join(" ", formData.fields)));
            callback(new FBResult());
        }
    }
}
