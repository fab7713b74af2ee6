namespace Adman
{
    /// <summary>
    /// The ad's audio: its source url and duration in seconds (-1 when the reply has none).
    /// </summary>
    public class AdmanSoundData
    {
        public readonly string src;
        public readonly int duration;

        public AdmanSoundData(string src, int duration)
        {
            this.src = src;
            this.duration = duration;
        }
    }
}
