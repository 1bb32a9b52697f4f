using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one clip of an AnimSet frame by frame on a MeshFilter, advanced by animate() over game
/// time. setAnimation's after decides what follows the clip's last frame: "loop" starts it again,
/// "lastFrame" holds the last frame, "off" clears the mesh, and any other value is the name of the
/// clip to loop next. onComplete fires once when the clip reaches its end, whatever after says;
/// setAnimation clears it, so callers assign it after choosing the clip.
/// </summary>
public class AnimController
{
    public AnimSet anim;
    public string currentAnim;
    /// <summary>
    /// Index of the frame on show, from 0 to the clip's frame count - 1.
    /// </summary>
    public int frame;
    /// <summary>
    /// Advances on unscaled time, so the animation keeps moving while Time.timeScale is 0.
    /// </summary>
    public bool animateOnPause;
    public Action onComplete;

    private MeshFilter filter;
    private float frameTime;
    private float timer;
    private string after;
    private int frameCount;
    private bool stopped;
    private bool finished;
    private Dictionary<int, List<Action>> triggers = new Dictionary<int, List<Action>>();

    /// <summary>
    /// Starts on the set's first clip, looping, until setAnimation picks another.
    /// </summary>
    public AnimController(AnimSet set, MeshFilter filter, int fps)
    {
        anim = set;
        this.filter = filter;
        frameTime = 1f / fps;
        setAnimation(set.clips[0], "loop", 1);
    }

    /// <summary>
    /// Restarts from frame 0 even when the clip is the one already playing. A clip the set lacks
    /// is ignored with a warning. variant is not used: the placeholder art has no variants.
    /// </summary>
    public void setAnimation(string clip, string after, int variant = 1)
    {
        int count = anim.FrameCount(clip);
        if (count == 0)
        {
            Debug.LogWarning("Animation " + clip + " not found in " + anim.name);
            return;
        }
        currentAnim = clip;
        this.after = after;
        frameCount = count;
        frame = 0;
        timer = 0f;
        finished = false;
        onComplete = null;
        ShowFrame();
    }

    /// <summary>
    /// Advances by t seconds; a negative t (the default) takes the frame's delta time.
    /// </summary>
    public void animate(float t = -1f)
    {
        if (t < 0f)
        {
            t = animateOnPause ? Time.unscaledDeltaTime : Time.deltaTime;
        }
        if (stopped || finished)
        {
            return;
        }
        timer += t;
        while (timer >= frameTime && !stopped && !finished)
        {
            timer -= frameTime;
            NextFrame();
        }
    }

    /// <summary>
    /// Calls callback each time the playing clip reaches the given frame.
    /// </summary>
    public void addTrigger(int frame, Action callback)
    {
        if (!triggers.ContainsKey(frame))
        {
            triggers[frame] = new List<Action>();
        }
        triggers[frame].Add(callback);
    }

    public void play()
    {
        stopped = false;
    }

    /// <summary>
    /// Holds the current frame until play() is called.
    /// </summary>
    public void stop()
    {
        stopped = true;
    }

    private void NextFrame()
    {
        if (frame + 1 < frameCount)
        {
            frame++;
            ShowFrame();
            FireTriggers();
            return;
        }

        Action completed = onComplete;
        onComplete = null;
        if (after == "loop")
        {
            frame = 0;
            ShowFrame();
            FireTriggers();
        }
        else if (after == "lastFrame")
        {
            finished = true;
        }
        else if (after == "off")
        {
            finished = true;
            if (filter != null)
            {
                filter.mesh = null;
            }
        }
        else
        {
            // Holds the last frame if the set has no clip of that name.
            finished = true;
            setAnimation(after, "loop", 1);
        }
        if (completed != null)
        {
            completed();
        }
    }

    private void ShowFrame()
    {
        // Every frame of the placeholder art is the same blank mesh. Some placeholder objects
        // carry no MeshFilter.
        if (filter != null)
        {
            filter.mesh = anim.mesh;
        }
    }

    private void FireTriggers()
    {
        List<Action> callbacks;
        if (triggers.TryGetValue(frame, out callbacks))
        {
            foreach (Action callback in callbacks)
            {
                callback();
            }
        }
    }
}
