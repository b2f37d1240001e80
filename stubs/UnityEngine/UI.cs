// Stand-in for Unity UI (UnityEngine.UI) and Unity IAP's Product (UnityEngine.Purchasing):
// headless widgets that only keep their state (text, colour, sprite, fill, values, click listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        private string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        /// <summary>Listeners added by code; an exception in one is reported like other engine callbacks.</summary>
        public class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();
            public void AddListener(Action call) { _listeners.Add(call); }
            public void RemoveListener(Action call) { _listeners.Remove(call); }
            public void RemoveAllListeners() { _listeners.Clear(); }

            public void Invoke()
            {
                foreach (var listener in _listeners.ToArray())
                {
                    try { listener(); }
                    catch (Exception e) { EngineLoop.Report(e); }
                }
            }
        }

        // Not copied by Instantiate: Unity does not serialize listeners added by code either.
        [NonSerialized] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
    }

    public class Slider : Selectable
    {
        private float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
    }

    public class LayoutGroup : Behaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
    public class GraphicRaycaster : Behaviour { }
    public class CanvasScaler : Behaviour { }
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
