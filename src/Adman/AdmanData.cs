/*
 * Holds one parsed ad as readonly fields, set once by the constructor: its id, click-through url
 * and text, plus its sound, banner, stat urls and skip settings, each in its own type.
 */
namespace Adman
{
    /// <summary>
    /// One ad as parsed from the server's reply.
    /// </summary>
    public class AdmanData
    {
        public readonly string id;
        public readonly string urlToNavigateOnClick;
        public readonly string adText;
        public readonly AdmanSoundData sound;
        public readonly AdmanBannerData banner;
        public readonly AdmanStatData stats;
        public readonly AdmanSettingsData settings;

        /// <summary>
        /// Stores each argument as given, without checks, so any part can be null if the caller
        /// passes null.
        /// </summary>
        public AdmanData(string id, string urlToNavigateOnClick, string adText, AdmanSoundData sound,
            AdmanBannerData banner, AdmanStatData stats, AdmanSettingsData settings)
        {
            this.id = id;
            this.urlToNavigateOnClick = urlToNavigateOnClick;
            this.adText = adText;
            this.sound = sound;
            this.banner = banner;
            this.stats = stats;
            this.settings = settings;
        }
    }
}
