using UnityEngine;

/// <summary>
/// The intro escape pod. skip keeps it on the rocket; playEngine starts its engine sound once.
/// </summary>
public class Pod : MonoBehaviour
{
    public bool skip;
    [SerializeField] AudioSource engineSFX;

    public void playEngine()
    {
        // Called every frame once the pod flies off; starts the sound only when it is not playing.
        if (!engineSFX.isPlaying)
        {
            engineSFX.Play();
        }
    }
}
