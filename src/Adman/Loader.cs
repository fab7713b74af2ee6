using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Adman
{
    /// <summary>
    /// Runs one GET on the parent's coroutine and reports the finished WWW, or its error.
    /// </summary>
    public class Loader
    {
        /// <summary>
        /// The cookie the last reply set, sent with every later request.
        /// </summary>
        internal static string cookie;

        public event Action<WWW> OnSuccess;
        public event Action<string> OnFail;

        private readonly MonoBehaviour parent;

        public Loader(MonoBehaviour parent)
        {
            this.parent = parent;
        }

        public void Get(string url)
        {
            parent.StartCoroutine(Load(url));
        }

        private IEnumerator Load(string url)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            if (cookie != null)
            {
                headers.Add("Cookie", cookie);
            }
            WWW www = new WWW(url, null, headers);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                if (OnFail != null)
                {
                    OnFail(www.error);
                }
            }
            else if (OnSuccess != null)
            {
                OnSuccess(www);
            }
        }
    }
}
