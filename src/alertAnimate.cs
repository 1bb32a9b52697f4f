using UnityEngine;

public class alertAnimate : MonoBehaviour
{
   private float offset;
   private Material mat;
   // Use this for initialization
   void Awake()
   {
      mat = GetComponent<Renderer>().material;
   }

   // Update is called once per frame
   void Update()
   {
      offset += Time.deltaTime;
      // Keeps offset between zero and one; it advances one unit per second.
      if (offset > 1f)
         offset--;
      mat.mainTextureOffset = new Vector2(offset, 0) ;
   }

}
