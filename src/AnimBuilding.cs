using UnityEngine;

public class AnimBuilding : MonoBehaviour
{
    public int index = 1;
    // Start is called before the first frame update
    public void Start()
    {
       // Needs a child named BuildingAnimation with a Harvester, else this throws.
       transform.Find("BuildingAnimation").GetComponent<Harvester>().init(index);
    }

    public void SetAnim(int id)
    {
        index = id;
        transform.Find("BuildingAnimation").GetComponent<Harvester>().init(index);
    }

}
