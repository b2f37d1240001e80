using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// A row of a scrolling list.
    /// </summary>
    public class BaseElementView : BaseUIView
    {
        protected ScrollRect ScrollRect;

        /// <summary>Finds the list the row scrolls in, after it has been placed in it.</summary>
        public void UpdateScrollRect()
        {
            ScrollRect = GetComponentInParent<ScrollRect>();
        }
    }
}
