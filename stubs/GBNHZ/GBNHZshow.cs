// Stand-in for the maker's ad SDK (GBNHZ ad show): logs each placement and shows no ad.
using UnityEngine;

namespace GBNHZ
{
    public class GBNHZshow
    {
        public static readonly GBNHZshow Instance = new GBNHZshow();

        public void Show(string placement)
        {
            Debug.Log("GBNHZshow: " + placement);
        }
    }
}
