using System;

namespace Adman
{
    /// <summary>
    /// Where ads are requested: the domain comes from the ADMAN_DOMAIN setting, the slot path is
    /// appended to it.
    /// </summary>
    public static class AdmanConst
    {
        public static readonly string MailStatDomain = Environment.GetEnvironmentVariable("ADMAN_DOMAIN");
        public const string MailruMobileSlot = "/mobile/";
        public const string MailruWebSlot = "/web/";
    }
}
