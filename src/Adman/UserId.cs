namespace Adman
{
    /// <summary>
    /// The device's ids sent with a request; deviceId and deviceOsId may be null.
    /// </summary>
    public class UserId
    {
        public readonly string deviceId;
        public readonly string deviceOsId;
        public readonly string advertisingId;

        public UserId(string deviceId, string deviceOsId, string advertisingId)
        {
            this.deviceId = deviceId;
            this.deviceOsId = deviceOsId;
            this.advertisingId = advertisingId;
        }
    }
}
