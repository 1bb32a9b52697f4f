// Stand-in for the ProgressBar asset's ProgressBarBehaviour (ProgressBar), headless: keeps the value, draws nothing.
using UnityEngine;

namespace ProgressBar
{
    public class ProgressBarBehaviour : MonoBehaviour
    {
        /// <summary>The filler size in percent, as last set.</summary>
        public float Value { get; set; }

        public void SetFillerSizeAsPercentage(float Percent)
        {
            Value = Percent;
        }

        /// <summary>The bar is not drawn headless, so animate changes nothing.</summary>
        public void SetFillerSizeAsPercentage(float Percent, bool animate)
        {
            Value = Percent;
        }
    }
}
