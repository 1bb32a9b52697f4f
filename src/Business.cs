/*
 * Holds one business's state as public fields and round-trips part of it through a
 * semicolon-separated string. Serialize writes 27 values in a fixed order, and Deserialize splits
 * on ';' and reads them back by position, so the two methods must always list fields in the same
 * order. The nested enums and the Manager struct type some of these fields. booster and bonusLevel
 * are stored as enum member names.
 */
using System;
using UnityEngine.UI;


[Serializable]
public class Business
{
    public enum BonusLevel
    {
        Ten = 10,
        TwentyFive = 25,
        Fifty = 50,
        Hundred = 100,
        TwoHundred = 250,
        FourHundred = 400,
        EightHundred = 799,
        Maximum = 800
    }

    public enum ManagerType
    {
        None,
        DrillingSpeedBoost,
        MovementSpeedBoost,
        UpgradeCostBoost
    }

    /// <summary>
    /// Pairs a manager kind with an amount; the manager field holding it is not part of the
    /// serialized string.
    /// </summary>
    [Serializable]
    public struct Manager
    {
        public ManagerType Type;
        public float Amount;

        public Manager(ManagerType type, float amount)
        {
            Type = type;
            Amount = amount;
        }
    }

    public Manager manager;
    public string id;
    public string name;
    public bool specialMine;
    public bool specialMineUnlocked;
    public double specialMineUnlockTimeLeft;
    public double specialMineUnlockCoinCount;
    public double specialMineUnlockCost;
    public double unlockStartTime;
    public int baseAmount;
    public int upgradeAmount;
    public double profitPerCycle;
    public double costPerCycle;
    public bool automatic;
    public bool discount;
    public double cooldownTime;
    public double currentTime;
    public double coeffecient;

    public int lastBonusAmount;
    public int nextBonusIndex = -1;
    public int numCanAfford;
    public double costForNext;
    public int coin;
    // shaft variables
    public int miners;
    public double walkSpeed;
    public double mineSpeedPerSec;
    public double capacity;
    public double shaftProfit;

    public bool shaftManagerOn;
    public double shaftManagerCost;

    // boosters
    public DateTime boostEndTime;
    public ManagerType booster;
    public double boosterTime;

    public BonusLevel bonusLevel;

    /// <summary>
    /// Numbers, bools and the DateTime use their default ToString, and enums are written by member
    /// name. Fields left out here (manager, the special-mine fields, unlockStartTime) are not
    /// saved. id and name must not contain ';', or every later value moves one slot.
    /// </summary>
    public string Serialize()
    {
        string info = id + ";" + name + ";" +
            baseAmount + ";" + upgradeAmount + ";" +
            profitPerCycle + ";" + costPerCycle + ";" + automatic + ";" +
            discount + ";" + cooldownTime + ";" +
            currentTime + ";" +
            coeffecient + ";" +
            lastBonusAmount + ";" + nextBonusIndex + ";" + numCanAfford + ";" +
            costForNext + ";" + coin + ";" + 
            // shaft variables
            miners + ";" + walkSpeed + ";" + mineSpeedPerSec + ";" + capacity + ";" + shaftProfit + ";" +
            shaftManagerOn + ";" + shaftManagerCost + ";" + boostEndTime + ";" + booster + ";" + boosterTime + ";" +
            bonusLevel;

        return info;
    }

    /// <summary>
    /// Pieces are read by a running index, so a string with fewer than 27 pieces throws
    /// IndexOutOfRangeException. A bad value throws from its Parse call after the fields before it
    /// are already overwritten. Fields not in the string keep their current values.
    /// </summary>
    public void Deserialize(string s)
    {
        string[] pieces = s.Split(';');

        int i = 0;
        id = pieces[i++];
        name = pieces[i++];
        baseAmount = int.Parse(pieces[i++]);
        upgradeAmount = int.Parse(pieces[i++]);
        profitPerCycle = double.Parse(pieces[i++]);
        costPerCycle = double.Parse(pieces[i++]);
        automatic = bool.Parse(pieces[i++]);
        discount = bool.Parse(pieces[i++]);
        cooldownTime = double.Parse(pieces[i++]);
        currentTime = double.Parse(pieces[i++]);

        coeffecient = double.Parse(pieces[i++]);

        lastBonusAmount = int.Parse(pieces[i++]);
        nextBonusIndex = int.Parse(pieces[i++]);
        numCanAfford = int.Parse(pieces[i++]);
        costForNext = double.Parse(pieces[i++]);
        coin = int.Parse(pieces[i++]);

        // shaft variables
        miners = int.Parse(pieces[i++]);
        walkSpeed = double.Parse(pieces[i++]);
        mineSpeedPerSec = double.Parse(pieces[i++]);
        capacity = double.Parse(pieces[i++]);
        shaftProfit = double.Parse(pieces[i++]);
        shaftManagerOn = bool.Parse(pieces[i++]);
        shaftManagerCost = double.Parse(pieces[i++]);
        boostEndTime = DateTime.Parse(pieces[i++]);
        // Enum.Parse matches the written member name, so renaming a ManagerType or BonusLevel
        // member makes older strings fail here.
        booster = (ManagerType)Enum.Parse(typeof(ManagerType), pieces[i++]);
        boosterTime = double.Parse(pieces[i++]);
        bonusLevel = (BonusLevel)Enum.Parse(typeof(BonusLevel), pieces[i++]);
    }
}
