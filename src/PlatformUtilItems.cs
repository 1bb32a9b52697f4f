/*
 * Plain container of platform flags, timers and id strings with starting defaults; PersistancePays
 * binary-serializes the whole object to its own file, so every field is saved.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class PlatformUtilItems
{
    public double videoBonusTimeLeft420 = 0;
    public bool purchasedBefore = false;
    public double timeToUnlock = 0;
    public string id1 = string.Empty;
    public string id2 = string.Empty;
    public string id3 = string.Empty;
    public string id4 = string.Empty;
    public string id5 = string.Empty;
    public string id6 = string.Empty;
    public string id7 = string.Empty;
    public string unlock = string.Empty;
    public bool showedPrivacy = false;
}
