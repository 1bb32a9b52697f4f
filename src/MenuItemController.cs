/*
 * Wipes saved progress. ResetGame clears PlayerPrefs and the in-memory planet data through
 * ResetData, then deletes the save file from persistentDataPath. For each configured planet,
 * ResetData sets every mine to its starting values from the constant tables and sets the planet
 * info back to its defaults. Planets are left locked, except the one with id 0.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuItemController : MonoBehaviour
{
    public List<PlanetConfigurator> planetConfigs;
    public void ResetGame()
    {
        string path = UnityEngine.Application.persistentDataPath + "/savedGames.gd";

        // The data reset runs before the file check, so it happens even when there is no save
        // file.
        ResetData();

        if(!File.Exists(path))
        {
            Debug.Log("path is empty");
            return;
        }

        File.Delete(path);
    }

    public void ResetData()
    {
        PlayerPrefs.DeleteAll();

        foreach (PlanetConfigurator planetConfig in planetConfigs)
        {
            ResetPlanetMines(planetConfig.businessConfig.business);
            ResetPlanet(planetConfig);
        }
    }

    void ResetPlanet(PlanetConfigurator planetConfig)
    {
        planetConfig.PlanetInfo.planetLocked = true;
        planetConfig.PlanetInfo.launchPadLevel = 1;
        planetConfig.PlanetInfo.launchPadProfit = 0;
        planetConfig.PlanetInfo.totalExtractionPerSec = 0;
        planetConfig.PlanetInfo.planetEarnedSoFar = 0;
        planetConfig.PlanetInfo.stopTime = 0;
        planetConfig.PlanetInfo.timePassed = 0;
        planetConfig.PlanetInfo.multipliedCount = 0;
        planetConfig.PlanetInfo.planetBoostMultiplier = 0;

        if(planetConfig.PlanetInfo.planetId == 0) {
            planetConfig.PlanetInfo.planetLocked = false;
        }

        ResetMineManagers(planetConfig);
    }

    public void ResetPlanetMines(Business[] business)
    {
        int specialIndex = 0;

        for (int i = 0; i < business.Length; i++)
        {
            // Only the first mine starts with a base amount of 1.
            if (i == 0)
            {
                business[i].baseAmount = 1;
            }
            else
            {
                business[i].baseAmount = 0;
            }

            // Each constant table must have at least business.Length entries, or the indexing
            // throws.
            business[i].costPerCycle = DiggerJConstants.Constants.mineUnlockCosts[i];
            business[i].capacity = DiggerJConstants.Constants.mineCapacity[i];
            business[i].mineSpeedPerSec = DiggerJConstants.Constants.mineMiningSpeed[i];
            business[i].miners = 1;
            business[i].automatic = false;
            business[i].costForNext = 0;
            business[i].shaftProfit = 0;
            business[i].numCanAfford = 0;
            business[i].shaftManagerOn = false;
            business[i].booster = Business.ManagerType.None;
            business[i].boosterTime = 0;
            business[i].bonusLevel = Business.BonusLevel.Ten;

            // specialIndex walks specialMineIndexes in step with i, so the list must be ascending.
            // For example, with {3, 7}, mine 3 matches entry 0 and mine 7 matches entry 1. The
            // length check stops reads past the end once every special mine is found.
            if(specialIndex < DiggerJConstants.Constants.specialMineIndexes.Length && i == DiggerJConstants.Constants.specialMineIndexes[specialIndex])
            {
                business[i].specialMine = true;
                business[i].specialMineUnlocked = false;
                business[i].unlockStartTime = 0;
                business[i].specialMineUnlockCost = DiggerJConstants.Constants.specialMineCosts[specialIndex];
                business[i].specialMineUnlockTimeLeft = DiggerJConstants.Constants.specialMinesUnlockTime[i];
                specialIndex += 1;
            }
        }
    }

    void ResetMineManagers(PlanetConfigurator planetConfig)
    {
        // mineManagerConfig needs at least as many entries as managerTypes.
        for (int i = 0; i < DiggerJConstants.Constants.managerTypes.Length; i++)
        {
            planetConfig.PlanetInfo.mineManagerConfig[i].Type = DiggerJConstants.Constants.managerTypes[i];
            planetConfig.PlanetInfo.mineManagerConfig[i].Amount = DiggerJConstants.Constants.managerAmounts[i];
        }
    }
}
