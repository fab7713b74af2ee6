namespace Adman
{
    /// <summary>
    /// Whether the ad may be skipped, and after how many seconds.
    /// </summary>
    public class AdmanSettingsData
    {
        public readonly bool allowSkip;
        public readonly double skipTime;

        public AdmanSettingsData(bool allowSkip, double skipTime)
        {
            this.allowSkip = allowSkip;
            this.skipTime = skipTime;
        }
    }
}
