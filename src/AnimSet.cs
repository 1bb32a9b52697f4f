using System;
using UnityEngine;

/// <summary>
/// One model's mesh-frame animations: its clip names and the number of frames in each. The art is
/// not in the project, so every frame shows the same blank placeholder mesh.
/// animations[0] is the number of clips; animations[1] is the number of "still" variants plus one,
/// the exclusive upper bound callers pass to Random.Range(1, ...) to pick a variant.
/// </summary>
[Serializable]
public class AnimSet
{
    public string name;
    public string[] clips;
    public int[] frames;
    public int[] animations;
    public Mesh mesh;

    public AnimSet(string name, string[] clips, int[] frames, int stillVariants = 1)
    {
        this.name = name;
        this.clips = clips;
        this.frames = frames;
        animations = new int[] { clips.Length, stillVariants + 1 };
        mesh = new Mesh();
    }

    /// <summary>
    /// Frame count of a clip, or 0 when the set has no clip of that name.
    /// </summary>
    public int FrameCount(string clip)
    {
        int index = Array.IndexOf(clips, clip);
        return index < 0 ? 0 : frames[index];
    }
}
