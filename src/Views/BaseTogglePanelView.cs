using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// A menu panel of which ViewManager keeps at most one open (ToggleShow, ToggleClose). The top
    /// currency bar shows with it, beneath it on the panel stack, so the back key still finds the
    /// panel on top.
    /// </summary>
    public class BaseTogglePanelView : BasePanelView
    {
        public override void Show(bool animate)
        {
            ViewManager.ToggleTopCurrencyView(true);
            base.Show(animate);
        }

        public override void Close()
        {
            base.Close();
            ViewManager.ToggleTopCurrencyView(false);
        }

        /// <summary>
        /// The panel's rows, made again from the data: each is named after the id that its tap
        /// hands on, and shows its text.
        /// </summary>
        protected void ShowRows<T>(Transform grid, Text prefab, IEnumerable<T> items, System.Func<T, int> id, System.Func<T, string> text, System.Action<int> tap)
        {
            foreach (Transform row in grid)
            {
                Destroy(row.gameObject);
            }
            foreach (T item in items)
            {
                int itemId = id(item);
                Text row = Instantiate(prefab, grid);
                row.name = itemId.ToString();
                row.text = text(item);
                row.GetComponent<Button>().onClick.AddListener(() => tap(itemId));
            }
        }

        /// <summary>What a row of something the player has not looked at yet adds to its text.</summary>
        protected string NewMark(bool isNew)
        {
            return isNew ? " " + UserService.GetUIText("NewText") : string.Empty;
        }
    }
}
