using UnityEngine;

/// <summary>
/// A planet's mines. PlanetConfigurator copies this array into PlanetInfo.businessConfig.
/// </summary>
[CreateAssetMenu(fileName = "BusinessScriptable", menuName = "CustomAsset/BusinessScriptable", order = 1)]
public class BusinessScriptable : ScriptableObject
{
    public Business[] business;
}
