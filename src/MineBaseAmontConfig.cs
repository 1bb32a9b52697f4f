using UnityEngine;

/// <summary>
/// Number of drill bots a mine shows, indexed by the mine's level.
/// </summary>
[CreateAssetMenu(fileName = "MineBaseAmontConfig", menuName = "CustomAsset/MineBaseAmontConfig", order = 2)]
public class MineBaseAmontConfig : ScriptableObject
{
    public int[] numMiners;
}
