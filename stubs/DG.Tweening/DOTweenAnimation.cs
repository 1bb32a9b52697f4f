// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening), headless.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// An inspector-set tween. Headless there is no inspector data, so only the play or pause
    /// state is recorded. A placeholder without an id takes the id of its first DOPlayById,
    /// since the game always plays a component by its own id.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";

        /// <summary>Stand-in state: whether this animation is playing.</summary>
        public bool isPlaying;

        /// <summary>Plays every animation with this id.</summary>
        public void DOPlayById(string id)
        {
            if (string.IsNullOrEmpty(this.id))
            {
                this.id = id;
            }
            if (this.id == id)
            {
                isPlaying = true;
            }
            foreach (DOTweenAnimation a in FindObjectsOfType<DOTweenAnimation>())
            {
                if (a.id == id)
                {
                    a.isPlaying = true;
                }
            }
        }

        public void DOPause()
        {
            isPlaying = false;
        }
    }
}
