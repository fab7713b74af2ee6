// Stand-in for the maker's SDK (GBNHZ) loading: a hidden object that tells waiting listeners on a later frame.
using UnityEngine;

namespace GBNHZ
{
    internal class LoadReporter : MonoBehaviour
    {
        private static LoadReporter instance;

        public static void Wake()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("GBNHZ");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LoadReporter>();
            }
        }

        private void Update()
        {
            GBNHZinit.Report();
            GBNCloud.GBNCloud.Report();
        }
    }
}
