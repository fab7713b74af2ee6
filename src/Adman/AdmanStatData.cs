using System.Collections.Generic;

namespace Adman
{
    /// <summary>
    /// The stat urls of an ad, collected by event type in the order appended.
    /// </summary>
    public class AdmanStatData
    {
        public readonly Dictionary<string, List<string>> urls = new Dictionary<string, List<string>>();

        public void Append(string type, string url)
        {
            if (!urls.ContainsKey(type))
            {
                urls.Add(type, new List<string>());
            }
            urls[type].Add(url);
        }
    }
}
