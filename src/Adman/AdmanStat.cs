namespace Adman
{
    /// <summary>
    /// Stat event types that MailruSource gives to the quartile progress values.
    /// </summary>
    public static class AdmanStat
    {
        public const string FirstQuartile = "firstQuartile";
        public const string SecondQuartile = "midpoint";
        public const string ThirdQuartile = "thirdQuartile";
    }
}
