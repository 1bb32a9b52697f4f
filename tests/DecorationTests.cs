/*
 * Builds each decoration component the way a scene would. Each gets a fresh inactive GameObject
 * with a mesh, a renderer, a 2D box collider, three audio sources and the named children it looks
 * up. It then gets the few references it needs, has its fields filled by Headless.Fill, and is
 * switched on. Game time then runs, and the test checks that every entry marked as animating has
 * moved its AnimController past frame 0. It also checks the visible effect of the rest. The
 * Decorations array and the placed list are walked in parallel, so their order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrimitivesPro.GameObjects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The scene decoration and the older building family, which only scenes outside the main one
/// carry: each placed the way a scene would place it, in the running game.
/// </summary>
public class DecorationTests
{
    /// <summary>
    /// Each component, the children it Finds, and whether it plays a mesh animation. Every object
    /// also carries a mesh, a renderer, a 2D box collider and three audio sources.
    /// </summary>
    static readonly (Type type, string children, bool animates)[] Decorations =
    {
        (typeof(Building), "base", false), (typeof(Gofu), "base", true), (typeof(Pound), "base Middle", true),
        (typeof(PoundHammer), "", false), (typeof(Superhero), "base leftBolt rightBolt", true),
        (typeof(WideWall), "base bolt", true), (typeof(Studio), "base curvedSide", true),
        (typeof(IntroRocket), "base", true), (typeof(Mogey), "", true), (typeof(FlyingRocket), "base", true),
        (typeof(LockerFlame), "", true), (typeof(WallBuilding), "", true), (typeof(RustBuilding), "", true),
        (typeof(BarrackBuilding), "", true), (typeof(HangerBuilding), "", true), (typeof(PowerBuilding), "", true),
        (typeof(alertAnimate), "", false), (typeof(AnimBuilding), "BuildingAnimation", true),
        (typeof(ShaftManagerController), "", true), (typeof(ShaftManagerController), "", true),
        (typeof(ShaftManagerController), "", true), (typeof(CopyrightCanvas), "copyright PressToStart", false),
        (typeof(ClickCircle), "", false), (typeof(RocketCollider), "", false), (typeof(CharParentController), "", false),
    };

    [Fact]
    public void DecorationsStartAndAnimateOverGameTime()
    {
        // The fire object, with a particle system and a "Smoke PS" child carrying one too, serves
        // as both library effects; library and pod exist before any decoration is switched on.
        Play.NewGame();
        GameObject fire = new GameObject("toonFire03");
        fire.AddComponent<ParticleSystem>();
        Scene.Child("Smoke PS", fire).AddComponent<ParticleSystem>();
        Library library = new GameObject("Library").AddComponent<Library>();
        library.toonFire03 = fire;
        library.toonBonk01 = fire;
        Headless.Add<Pod>(new GameObject("pod"));

        var placed = new List<Component>();
        // Counts ShaftManagerController entries, so the three in the array get bossNum 0, 1 and 2
        // in array order.
        int boss = 0;
        foreach (var (type, children, _) in Decorations)
        {
            GameObject go = new GameObject(type.Name);
            // The object stays inactive until its components, children and fields are all in
            // place, and is switched on only at the end of this pass.
            go.SetActive(false);
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider2D>();
            for (int i = 0; i < 3; i++)
            {
                go.AddComponent<AudioSource>();
            }
            // RemoveEmptyEntries turns an empty string into no children: "base Middle" gives base
            // and Middle, "" gives none.
            foreach (string name in children.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                GameObject child = Scene.Child(name, go);
                if (type == typeof(CopyrightCanvas))
                {
                    child.AddComponent<Text>();
                    continue;
                }
                child.AddComponent<MeshFilter>();
                child.AddComponent<MeshRenderer>();
            }
            // AnimBuilding animates through a Harvester on its BuildingAnimation child, which Anim
            // reads instead of the AnimBuilding itself.
            if (type == typeof(AnimBuilding))
            {
                Headless.Fill(go.transform.Find("BuildingAnimation").gameObject.AddComponent<Harvester>());
            }
            if (type == typeof(ClickCircle))
            {
                go.AddComponent<Ring>();
            }
            Component c = go.AddComponent(type);
            if (c is Building building)
            {
                building.buildingBase = go.transform.Find("base").gameObject;
            }
            if (c is ShaftManagerController manager)
            {
                manager.bossNum = boss++;
            }
            if (c is PoundHammer hammer)
            {
                // First() needs a Pound already placed, and the array lists Pound just ahead of
                // PoundHammer; likewise placed[0] below is the Building entry, or the cast would
                // fail.
                hammer.myPound = placed.OfType<Pound>().First();
            }
            if (c is RocketCollider collider)
            {
                collider.building = (Building)placed[0];
            }
            Headless.Fill(c);
            go.SetActive(true);
            placed.Add(c);
        }

        Headless.Frame();
        placed.OfType<FlyingRocket>().First().launch();
        Play.Wait(0.4f);
        // placed holds one component per Decorations entry in the same order, so index i pairs
        // each with its animates flag.
        for (int i = 0; i < placed.Count; i++)
        {
            if (Decorations[i].animates)
            {
                Assert.True(Anim(placed[i]).frame > 0, placed[i].GetType().Name + " does not animate");
            }
        }
        // alertAnimate is marked as not animating; it shows motion by moving its material's
        // texture offset instead.
        Assert.True(placed.OfType<alertAnimate>().First().GetComponent<Renderer>().material.mainTextureOffset.x > 0f);
        Transform canvas = placed.OfType<CopyrightCanvas>().First().transform;
        Assert.Equal("© All rights reserved", canvas.Find("copyright").GetComponent<Text>().text);
        Assert.Equal("Tap to start", canvas.Find("PressToStart").GetComponent<Text>().text);

        // The mogey attacks; a character already shown reports itself active.
        Mogey mogey = placed.OfType<Mogey>().First();
        mogey.setAttackSequence();
        Assert.Equal("attack", Anim(mogey).currentAnim);
        CharParentController character = placed.OfType<CharParentController>().First();
        character.SetCharacterActive(true);
        Assert.True(character.IsCharacterActive);

        // The studio loads its scene once the "enter" clip is over; the click circle grows until it goes.
        placed.OfType<Studio>().First().enter();
        Play.Wait(2.6f);
        Assert.Contains("LoadLevel: tvStudio", Headless.Log);
        // Compared with == rather than Assert.Null, as UnityEngine.Object's operator reports a
        // destroyed object as null while the reference is still set.
        Assert.True(placed.OfType<ClickCircle>().First() == null);
        Play.NoErrors();
    }

    /// <summary>
    /// Reads the non-public field "anim" by name through Headless.Get, taking it from the child
    /// Harvester for an AnimBuilding.
    /// </summary>
    static AnimController Anim(Component c)
    {
        if (c is AnimBuilding)
        {
            c = c.transform.Find("BuildingAnimation").GetComponent<Harvester>();
        }
        return (AnimController)Headless.Get(c, "anim");
    }
}
