using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// The press effect of a button; the HUD switches it off with the button.
    /// </summary>
    public class ButtonScale : MonoBehaviour
    {
    }
}
