using System;

using UnityEngine;

namespace Adman
{
    /// <summary>
    /// A source of ads: a subclass requests one ad and reports it through Success or Fail, which
    /// raise OnSuccess or OnFail for the caller.
    /// </summary>
    public abstract class AdmanSource
    {
        public event Action<AdmanData> OnSuccess;
        public event Action<string> OnFail;

        protected MonoBehaviour parent;

        public AdmanSource(MonoBehaviour parent)
        {
            this.parent = parent;
        }

        public abstract void Request(AdmanId id, UserId userId, string preview);

        protected void Success(AdmanData data)
        {
            if (OnSuccess != null)
            {
                OnSuccess(data);
            }
        }

        protected void Fail(string message)
        {
            if (OnFail != null)
            {
                OnFail(message);
            }
        }

        /// <summary>
        /// Keeps the reply's cookie (its name=value part), which Loader sends with its next request.
        /// </summary>
        protected void SetCookie(WWW www)
        {
            string cookie;
            if (www.responseHeaders.TryGetValue("SET-COOKIE", out cookie))
            {
                Loader.cookie = cookie.Split(';')[0];
            }
        }
    }
}
