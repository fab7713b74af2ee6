namespace Adman
{
    /// <summary>
    /// Which app asks for an ad, and optionally which of its zones.
    /// </summary>
    public class AdmanId
    {
        public readonly int appId;
        public readonly int? zoneId;

        public AdmanId(int appId, int? zoneId)
        {
            this.appId = appId;
            this.zoneId = zoneId;
        }
    }
}
