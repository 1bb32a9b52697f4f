/*
 * Planet data built from ScriptableObject assets. PlanetConfigurator references the business, mine
 * amount, launch pad and manager config assets and the planet sprites, and on Awake copies the
 * business and manager arrays into its serialized PlanetInfo. PlanetInfo holds a planet's progress
 * and settings, and its nested PlanetBooster maps a booster type to an income multiplier.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "PlanetConfiguration", menuName = "CustomAsset/PlanetConfiguration", order = 0)]
public class PlanetConfigurator : ScriptableObject
{
    public PlanetInfo PlanetInfo;
    [Space, Header("Business Configs and Planet Sprites")]
    public BusinessScriptable businessConfig;
    public MineBaseAmontConfig mineBaseAmontConfig;
    public LaunchPadUpgradeConfig launchPadUpgradeConfig;
    public MineManagerConfig mineManagerConfig;
    public Sprite ground;
    public Sprite underGround;
    public Sprite sky;


    /// <summary>
    /// Unity calls Awake when the asset is created or loaded. Arrays are assigned by reference, so
    /// PlanetInfo shares them with the source assets. Both config fields must be set, or the member
    /// access throws.
    /// </summary>
    private void Awake()
    {
        PlanetInfo.businessConfig = new Business[0];
        PlanetInfo.businessConfig = businessConfig.business;
        PlanetInfo.mineManagerConfig = new Business.Manager[0];
        PlanetInfo.mineManagerConfig = mineManagerConfig.managers;
    }
}

[System.Serializable]
public class PlanetInfo
{
    public int planetId;
    public string name;
    public bool planetLocked;
    public int planetMineAnimationIndex;
    /// <summary>
    /// Defaults to 1, the neutral multiplier, when the serialized data gives no other value.
    /// </summary>
    public int planetBoostMultiplier = 1;
    public int launchPadLevel;
    public double launchPadProfit;
    public double totalExtractionPerSec;
    public double planetUnlockCost;
    public double[] planetPrestigeCost;
    public double stopTime;
    public double timePassed;


    // blow up counter
    public int multipliedCount = 0;
    public int[] incomeMultipliers;

    //travel progress
    public double planetNeedToEarn;
    public double planetEarnedSoFar;
    public double readyToCollect;

    public Business[] businessConfig;
    public Business.Manager[] mineManagerConfig;

    public enum PlanetBoosterType
    {
        Two,
        Ten,
        Fifty
    }
    public enum PlanetState
    {
        Locked,
        Unlocked
    }

    [System.Serializable]
    public class PlanetBooster
    {
        public PlanetBoosterType type;
        public double boostDuration;

        public PlanetBooster(PlanetBoosterType type, double boostDuration)
        {
            this.type = type;
            this.boostDuration = boostDuration;
        }

        /// <summary>
        /// Uses its argument, not this booster's own type field. Two, Ten and Fifty give 2, 10 and
        /// 50; any other value cast to the enum gives 1.
        /// </summary>
        public int GetMultiplierByType(PlanetBoosterType type)
        {
            int multiplier = 1;
            switch (type)
            {
                case PlanetBoosterType.Two:
                    multiplier = 2;
                    break;
                case PlanetBoosterType.Ten:
                    multiplier = 10;
                    break;
                case PlanetBoosterType.Fifty:
                    multiplier = 50;
                    break;
            }
            return multiplier;
        }

        public PlanetBooster Clone()
        {
            return new PlanetBooster(type, boostDuration);
        }
    }
}
