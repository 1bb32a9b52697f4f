using UnityEngine;

/// <summary>
/// Effect prefabs, on the scene object named "Library".
/// </summary>
public class Library : MonoBehaviour
{
    public GameObject toonFire03;
    public GameObject toonBonk01;
}
