/*
 * Asset holding the manager list that PlanetConfigurator copies into PlanetInfo.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MineManagerConfig", menuName = "CustomAsset/MineManagerConfig", order = 3)]
public class MineManagerConfig : ScriptableObject
{
    public Business.Manager[] managers;
}
