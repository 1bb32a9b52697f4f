using System.Collections.Generic;

namespace DiggerJConstants
{
    /// <summary>
    /// Fixed game tables. Per-shaft arrays hold one entry for each of the 30 mines of a planet;
    /// manager tables hold 12 entries, read by mine index modulo 12.
    /// </summary>
    public static class Constants
    {
        public const int dayInSeconds = 86400;

        /// <summary>
        /// Seconds between two rockets before launch pad speed upgrades. The carrier's normal trip
        /// budget of 21 s is this minus its 9 s move time.
        /// </summary>
        public const float rocketWaitTime = 30f;

        public const int launchPadMaxLevel = 2400;

        /// <summary>
        /// Launch pad bonus bands from level 10 on: key → {band start, band end}.
        /// </summary>
        public static readonly Dictionary<int, int[]> launchPadBonusLevelAmounts = new Dictionary<int, int[]>()
        {
            { 0, new int[] { 10, 25 } },
            { 1, new int[] { 25, 50 } },
            { 2, new int[] { 50, 100 } },
            { 3, new int[] { 100, 200 } },
            { 4, new int[] { 200, 400 } },
            { 5, new int[] { 400, 800 } },
            { 6, new int[] { 800, 1600 } },
            { 7, new int[] { 1600, 2400 } }
        };

        /// <summary>
        /// Filler bar percent per level inside each band, 100 / band width, so the bar is full at the
        /// band's end.
        /// </summary>
        public static readonly Dictionary<int, float> launchPadBonusLevelfillerAmounts = new Dictionary<int, float>()
        {
            { 0, 100f / 15f },
            { 1, 4f },
            { 2, 2f },
            { 3, 1f },
            { 4, 0.5f },
            { 5, 0.25f },
            { 6, 0.125f },
            { 7, 0.125f }
        };

        public static readonly Business.ManagerType[] managerTypes = new Business.ManagerType[]
        {
            Business.ManagerType.DrillingSpeedBoost, Business.ManagerType.MovementSpeedBoost, Business.ManagerType.UpgradeCostBoost,
            Business.ManagerType.DrillingSpeedBoost, Business.ManagerType.MovementSpeedBoost, Business.ManagerType.UpgradeCostBoost,
            Business.ManagerType.DrillingSpeedBoost, Business.ManagerType.MovementSpeedBoost, Business.ManagerType.UpgradeCostBoost,
            Business.ManagerType.DrillingSpeedBoost, Business.ManagerType.MovementSpeedBoost, Business.ManagerType.UpgradeCostBoost
        };

        /// <summary>
        /// Speed factors (durations are divided by them) for drilling and movement bosses; percent
        /// off the upgrade cost for cost bosses.
        /// </summary>
        public static readonly float[] managerAmounts = new float[]
        {
            2f, 2f, 10f,
            2.5f, 2.5f, 20f,
            3f, 3f, 30f,
            4f, 4f, 40f
        };

        /// <summary>
        /// Price of a mine's first level (its unlock), and the base of its upgrade cost. Mine 1 stays
        /// within the 1000 cash the tutorial tops the player up to.
        /// </summary>
        public static readonly double[] mineUnlockCosts = new double[]
        {
            10, 800, 7200, 65000, 5.8e5, 5.2e6, 4.7e7, 4.3e8, 3.8e9, 3.4e10,
            3.1e11, 2.8e12, 2.5e13, 2.3e14, 2e15, 1.8e16, 1.6e17, 1.5e18, 1.3e19, 1.2e20,
            1.1e21, 9.7e21, 8.8e22, 7.9e23, 7.1e24, 6.4e25, 5.7e26, 5.2e27, 4.7e28, 4.2e29
        };

        /// <summary>
        /// Cash one drill bot brings up per cycle at level 1.
        /// </summary>
        public static readonly double[] mineCapacity = new double[]
        {
            10, 160, 1300, 9800, 76000, 5.9e5, 4.7e6, 3.7e7, 2.9e8, 2.2e9,
            1.8e10, 1.4e11, 1.1e12, 8.6e12, 6.5e13, 5.1e14, 3.9e15, 3.2e16, 2.4e17, 1.9e18,
            1.5e19, 1.2e20, 9.4e20, 7.3e21, 5.7e22, 4.5e23, 3.5e24, 2.7e25, 2.2e26, 1.7e27
        };

        /// <summary>
        /// Cash a drill bot digs per second at level 1: its capacity over the 4 s drilling time.
        /// </summary>
        public static readonly double[] mineMiningSpeed = new double[]
        {
            2.5, 40, 325, 2450, 19000, 1.475e5, 1.175e6, 9.25e6, 7.25e7, 5.5e8,
            4.5e9, 3.5e10, 2.75e11, 2.15e12, 1.625e13, 1.275e14, 9.75e14, 8e15, 6e16, 4.75e17,
            3.75e18, 3e19, 2.35e20, 1.825e21, 1.425e22, 1.125e23, 8.75e23, 6.75e24, 5.5e25, 4.25e26
        };

        public static readonly int[] specialMineIndexes = new int[] { 4, 9, 14, 19, 24 };

        /// <summary>
        /// Cash to start a special mine's unlock timer, by special-mine order.
        /// </summary>
        public static readonly double[] specialMineCosts = new double[] { 2.9e5, 1.7e10, 1e15, 6e19, 3.6e24 };

        /// <summary>
        /// Unlock time in seconds, by shaft index; 0 for ordinary mines.
        /// </summary>
        public static readonly double[] specialMinesUnlockTime = new double[]
        {
            0, 0, 0, 0, 3600, 0, 0, 0, 0, 14400,
            0, 0, 0, 0, 28800, 0, 0, 0, 0, 57600,
            0, 0, 0, 0, 86400, 0, 0, 0, 0, 0
        };

        /// <summary>
        /// Local x where the carrier stops at each shaft; the launch pad is at -3400.
        /// </summary>
        public static readonly float[] mineXPositions = new float[]
        {
            -2800, -2200, -1600, -1000, -400, 200, 800, 1400, 2000, 2600,
            3200, 3800, 4400, 5000, 5600, 6200, 6800, 7400, 8000, 8600,
            9200, 9800, 10400, 11000, 11600, 12200, 12800, 13400, 14000, 14600
        };

        /// <summary>
        /// Instant cash offers: id → {coin price, seconds of idle cash granted}.
        /// </summary>
        public static readonly Dictionary<int, int[]> storeItemPrices = new Dictionary<int, int[]>()
        {
            { 0, new int[] { 100, 14400 } },
            { 1, new int[] { 250, 43200 } },
            { 2, new int[] { 450, 86400 } },
            { 3, new int[] { 2500, 604800 } }
        };

        /// <summary>
        /// Timed income boosters: id → {coin price, seconds, shown duration (hours below a day,
        /// days from a day on), income multiplier 2, 10 or 50}. Key 8 is the free video booster and
        /// stays last, because the shop stops listing there.
        /// </summary>
        public static readonly Dictionary<int, int[]> storeItemWithTimes = new Dictionary<int, int[]>()
        {
            { 4, new int[] { 70, 14400, 4, 2 } },
            { 5, new int[] { 250, 172800, 2, 2 } },
            { 6, new int[] { 400, 14400, 4, 10 } },
            { 7, new int[] { 800, 3600, 1, 50 } },
            { 8, new int[] { 0, 14400, 4, 2 } }
        };
    }
}
