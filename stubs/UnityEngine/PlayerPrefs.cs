// Stand-in for UnityEngine.PlayerPrefs (Unity core), headless: kept in memory only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void DeleteAll() { values.Clear(); }
    }
}
