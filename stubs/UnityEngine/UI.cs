// Stand-in for Unity UI (UnityEngine.UI) and Unity IAP's Product (UnityEngine.Purchasing):
// headless widgets that only keep their state (text, colour, sprite, fill, toggle); nothing
// clicks them.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        private string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        /// <summary>Nothing here clicks a button, so a listener added by code is never called.</summary>
        public class ButtonClickedEvent
        {
            public void AddListener(Action call) { }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class ScrollRect : Behaviour { }

    public class LayoutGroup : Behaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    /// <summary>A store product as Unity IAP hands it over after a purchase.</summary>
    public class Product
    {
        public ProductDefinition definition { get; }
        public string transactionID { get; set; }
        public string receipt { get; set; }

        public Product(string id, string transactionID = null, string receipt = null)
        {
            definition = new ProductDefinition(id);
            this.transactionID = transactionID;
            this.receipt = receipt;
        }
    }
}
