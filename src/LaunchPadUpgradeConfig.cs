using UnityEngine;

/// <summary>
/// How the launch pad grows with each level bought. Capacity, load per second and cost are
/// multiplied by their coefficient per level; the rocket speed rises by rocketSpeedStep per level
/// up to maxRocketSpeed.
/// </summary>
[CreateAssetMenu(fileName = "LaunchPadUpgradeConfig", menuName = "CustomAsset/LaunchPadUpgradeConfig", order = 4)]
public class LaunchPadUpgradeConfig : ScriptableObject
{
    public double capacityCoefficient;
    public double loadPerSecCoefficient;
    public double costCoefficient;
    public double rocketSpeedStep;
    public double maxRocketSpeed;
}
