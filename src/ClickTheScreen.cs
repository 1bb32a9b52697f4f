/*
 * Unity calls OnMouseDown when this object's collider is clicked; this component's handler does
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickTheScreen : MonoBehaviour
{   
   void OnMouseDown()
   {
      
   }
}
