/*
 * Sorts a level number into a bonus tier and maps each tier to a 1-based index and a coin amount.
 * GetBonusLevel uses half-open ranges, and the two lookups are separate switches in which the
 * coins are always twice the index. Values not listed get the same numbers as Maximum.
 */
using UnityEngine;
using static Business;
public class BonusLevelController : MonoBehaviour
{
    public BonusLevel GetBonusLevel(int currentLevel)
    {
        // Zero and negative levels also land in the first tier. Each bound is exclusive at the
        // top, so level 25 gives Fifty, not TwentyFive.
        if(currentLevel < 10)
        {
            return BonusLevel.Ten;
        }else if(currentLevel >= 10 && currentLevel < 25)
        {
            return BonusLevel.TwentyFive;
        }else if(currentLevel >= 25 && currentLevel < 50)
        {
            return BonusLevel.Fifty;
        }else if(currentLevel >= 50 && currentLevel < 100)
        {
            return BonusLevel.Hundred;
        }else if(currentLevel >= 100 && currentLevel < 200)
        {
            return BonusLevel.TwoHundred;
        }else if(currentLevel >= 200 && currentLevel < 400)
        {
            return BonusLevel.FourHundred;
        }else if(currentLevel >= 400 && currentLevel < 800)
        {
            return BonusLevel.EightHundred;
        }
        // Reached for any level of 800 or more.
        return BonusLevel.Maximum;
    }

    public int GetBonusLevelIndex(BonusLevel bonusLevel)
    {
        switch (bonusLevel)
        {
            case BonusLevel.Ten:
                return 1;
            case BonusLevel.TwentyFive:
                return 2;
            case BonusLevel.Fifty:
                return 3;
            case BonusLevel.Hundred:
                return 4;
            case BonusLevel.TwoHundred:
                return 5;
            case BonusLevel.FourHundred:
                return 6;
            case BonusLevel.EightHundred:
                return 7;
            case BonusLevel.Maximum:
                return 8;
            // Values outside the listed members share Maximum's index of 8.
            default:
                return 8;
        }
    }

    public int GetBonusCoins(BonusLevel bonusLevel)
    {
        switch (bonusLevel)
        {
            // Coins equal twice the tier's index from GetBonusLevelIndex, for example Hundred has
            // index 4 and pays 8 coins.
            case BonusLevel.Ten:
                return 2;
            case BonusLevel.TwentyFive:
                return 4;
            case BonusLevel.Fifty:
                return 6;
            case BonusLevel.Hundred:
                return 8;
            case BonusLevel.TwoHundred:
                return 10;
            case BonusLevel.FourHundred:
                return 12;
            case BonusLevel.EightHundred:
                return 14;
            case BonusLevel.Maximum:
                return 16;
            default:
                return 16;
        }
    }
}
