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
        public Canvas canvas { get { return GetComponentInParent<Canvas>(true); } }
        public virtual void SetNativeSize() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        private string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public bool supportRichText { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;
        public bool preserveAspect { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }

    public class Button : Selectable
    {
        /// <summary>Listeners added by code; each call is guarded like other engine callbacks.</summary>
        public class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();
            public void AddListener(Action call) { _listeners.Add(call); }
            public void RemoveListener(Action call) { _listeners.Remove(call); }
            public void RemoveAllListeners() { _listeners.Clear(); }
            public int GetListenerCount() { return _listeners.Count; }

            public void Invoke()
            {
                foreach (var l in _listeners.ToArray())
                {
                    try { l(); }
                    catch (Exception e) { EngineLoop.Report(e); }
                }
            }
        }

        // Not copied by Instantiate: listeners added by code are not serialized in Unity either.
        [NonSerialized] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
    }

    public class Slider : Selectable
    {
        private float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value
        {
            get { return _value; }
            set { float v = Mathf.Clamp(value, minValue, maxValue); _value = wholeNumbers ? Mathf.Round(v) : v; }
        }
        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
            set { this.value = Mathf.LerpUnclamped(minValue, maxValue, value); }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
        public void StopMovement() { }
    }

    public class LayoutGroup : Behaviour { }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }

    public class GraphicRaycaster : Behaviour { }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(640f, 1136f);
        public float matchWidthOrHeight { get; set; }
    }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; set; }
        public ProductDefinition(string id) { this.id = id; storeSpecificId = id; }
    }

    /// <summary>A store product as Unity IAP hands it over after a purchase.</summary>
    public class Product
    {
        public ProductDefinition definition { get; }
        public string transactionID { get; set; }
        public string receipt { get; set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        public Product(string id, string transactionID = null, string receipt = null)
        {
            definition = new ProductDefinition(id);
            this.transactionID = transactionID;
            this.receipt = receipt;
        }
    }
}
