/*
 * MonoBehaviour service that caps the frame rate at 60 on Initialize, reads platform and language
 * values from Unity's Application, and passes pause changes on to listeners. Create builds its own
 * GameObject to host it.
 */
using UnityEngine;


public class ApplicationService : MonoBehaviour, IService
{
    public event PauseDelegate PauseEvent;
    public bool IsAppPaused { get; private set; }
    public bool IsIos { get { return false; } }
    public SystemLanguage Language { get { return Application.systemLanguage; } }
    public bool IsEditor { get { return Application.isEditor; } }

    public void Initialize()
    {
	    Application.targetFrameRate = 60;
    }

    public void Clear()
    {
    }

    public static ApplicationService Create()
    {
        return new GameObject("ApplicationService").AddComponent<ApplicationService>();
    }

    public delegate void PauseDelegate(bool paused);
    /// <summary>
    /// Unity calls this on pause and resume; IsAppPaused is updated before PauseEvent listeners
    /// run, so a listener that reads it sees the new value.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        IsAppPaused = pauseStatus;

        if (PauseEvent != null)
        {
            PauseEvent(pauseStatus);
        }
    }
}
