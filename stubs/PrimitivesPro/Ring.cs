// Stand-in for PrimitivesPro's Ring primitive (PrimitivesPro.GameObjects), headless: no mesh is built.
using UnityEngine;

namespace PrimitivesPro.GameObjects
{
    public class BaseObject : MonoBehaviour
    {
    }

    /// <summary>A flat ring between an inner and an outer radius.</summary>
    public class Ring : BaseObject
    {
        public float radius0 = 0.5f;
        public float radius1 = 1f;

        /// <summary>Stand-in state: the radii of the last generated geometry.</summary>
        public float generatedRadius0;
        public float generatedRadius1;

        public void GenerateGeometry()
        {
            generatedRadius0 = radius0;
            generatedRadius1 = radius1;
        }
    }
}
