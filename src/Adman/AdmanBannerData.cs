namespace Adman
{
    /// <summary>
    /// The ad's companion banner: its image url and size in pixels.
    /// </summary>
    public class AdmanBannerData
    {
        public readonly string src;
        public readonly int width;
        public readonly int height;

        public AdmanBannerData(string src, int width, int height)
        {
            this.src = src;
            this.width = width;
            this.height = height;
        }
    }
}
