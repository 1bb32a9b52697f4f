using UnityEngine;

/// <summary>
/// Holds every model's animation set. The sets are built in code: only clip names and frame counts
/// are known, and their frames are blank placeholders. The harvester set is built on demand by
/// BuildHarvesterSet, the first time a Harvester needs it.
/// </summary>
public class AnimManager : MonoBehaviour
{
    public static AnimManager instance;

    public AnimSet barracks;
    public AnimSet bolt;
    public AnimSet drillbutt;
    public AnimSet gofu;
    public AnimSet hanger;
    [System.NonSerialized] public AnimSet harvester;
    public AnimSet itce;
    public AnimSet lockerFlame;
    public AnimSet madichin;
    public AnimSet mogey;
    public AnimSet odee;
    public AnimSet pound;
    public AnimSet power;
    public AnimSet rocketLanding;
    public AnimSet rust;
    public AnimSet studio;
    public AnimSet superHero;
    public AnimSet watu;
    public AnimSet wideWall;

    /// <summary>
    /// Harvester clips are "drill0" to "drill12"; a mine plays "drill" + (planet index + 0..4), and
    /// the planet index starts at 0.
    /// </summary>
    private const int harvesterDrillCount = 13;

    void Awake()
    {
        instance = this;

        barracks = new AnimSet("barracks", new[] { "still1" }, new[] { 20 });
        bolt = new AnimSet("bolt", new[] { "still" }, new[] { 8 });
        drillbutt = new AnimSet("drillbutt", new[] { "scared", "still", "stun" }, new[] { 12, 16, 10 }, 3);
        gofu = new AnimSet("gofu", new[] { "still1", "shield" }, new[] { 20, 12 });
        hanger = new AnimSet("hanger", new[] { "still" }, new[] { 20 });
        itce = new AnimSet("itce", new[] { "still" }, new[] { 12 }, 2);
        lockerFlame = new AnimSet("lockerFlame", new[] { "still" }, new[] { 8 });
        madichin = new AnimSet("madichin", new[] { "still", "stun" }, new[] { 16, 10 }, 2);
        mogey = new AnimSet("mogey", new[] { "run", "attack", "attackBody", "still" }, new[] { 12, 10, 10, 12 });
        odee = new AnimSet("odee", new[] { "run", "still" }, new[] { 12, 16 });
        pound = new AnimSet("pound", new[] { "still", "hammerStill", "bolt" }, new[] { 20, 12, 10 });
        power = new AnimSet("power", new[] { "still", "stillBackBuildings" }, new[] { 20, 20 });
        rocketLanding = new AnimSet("rocketLanding", new[] { "fly", "eject", "flyEmpty" }, new[] { 8, 15, 8 });
        rust = new AnimSet("rust", new[] { "still" }, new[] { 20 });
        // Studio adds footstep triggers up to frame 34 of "open".
        studio = new AnimSet("studio", new[] { "open", "enter" }, new[] { 36, 24 });
        superHero = new AnimSet("superHero", new[] { "still" }, new[] { 20 });
        watu = new AnimSet("watu", new[] { "still", "stun" }, new[] { 16, 10 }, 2);
        wideWall = new AnimSet("wideWall", new[] { "still1" }, new[] { 20 });
    }

    public void BuildHarvesterSet()
    {
        string[] clips = new string[harvesterDrillCount];
        int[] frames = new int[harvesterDrillCount];
        for (int i = 0; i < harvesterDrillCount; i++)
        {
            clips[i] = "drill" + i;
            frames[i] = 16;
        }
        harvester = new AnimSet("harvester", clips, frames);
    }
}
