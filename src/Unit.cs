using UnityEngine;

/// <summary>
/// Base of the buildings. Awake finds the scene's effect library.
/// </summary>
public class Unit : MonoBehaviour
{
    protected Library library;
    protected AnimController anim;
    protected bool isBuilding;

    public virtual void Awake()
    {
        library = GameObject.Find("Library").GetComponent<Library>();
    }

    public virtual void Start()
    {
    }
}
