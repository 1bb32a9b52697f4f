// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity UI), headless: no raycasts; it brings a Canvas along.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
