/*
 * Holds launch-pad and rocket numbers with starting defaults and round-trips 12 of them through a
 * ';'-separated string. Deserialize reads the pieces by position in the order Serialize writes
 * them, so the two methods must change together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LaunchPadData
{
    public int numCanAfford;
    public double launchPadProfit;
    public double rocketProfit;
    public double launchPadCost = 480.0;
    public double rocketLoadPerSec = 151.0;
    public double rocketCapacity = 606.0;
    public double rocketCapacityCoefficient = 1.4;
    public int rocketCount = 1;
    public double rocketSpeed;
    public double fetchBotCurrentLoad;

    public int baseAmount = 1;
    public double coefficient = 1.10;
    public int coin;

    /// <summary>
    /// fetchBotCurrentLoad is not written, so Deserialize does not restore it.
    /// </summary>
    public string Serialize()
    {
        string info = 
            baseAmount + ";" + numCanAfford + ";" + coefficient + ";" + launchPadProfit + ";" + rocketProfit + ";" + launchPadCost + ";" + rocketLoadPerSec + ";" +
            rocketCapacity + ";" + rocketCapacityCoefficient + ";" + rocketCount + ";" + rocketSpeed + ";" + coin;
        return info;       
    }

    public void Deserialize(string s)
    {
        // A string with fewer than 12 pieces throws IndexOutOfRangeException, and a bad value
        // throws after the earlier fields are already overwritten.
        string[] pieces = s.Split(';');

        int i = 0;
        baseAmount = Int32.Parse(pieces[i++]);
        numCanAfford = Int32.Parse(pieces[i++]);
        coefficient = Double.Parse(pieces[i++]);
        launchPadProfit = Double.Parse(pieces[i++]);
        rocketProfit = Double.Parse(pieces[i++]);
        launchPadCost = Double.Parse(pieces[i++]);
        rocketLoadPerSec = Double.Parse(pieces[i++]);
        rocketCapacity = Double.Parse(pieces[i++]);
        rocketCapacityCoefficient = Double.Parse(pieces[i++]);
        rocketCount = Int32.Parse(pieces[i++]);
        rocketSpeed = Double.Parse(pieces[i++]);
        coin = Int32.Parse(pieces[i++]);
       
    }

}
