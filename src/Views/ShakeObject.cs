using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// Wiggles its object while enabled, to draw the eye.
    /// </summary>
    public class ShakeObject : MonoBehaviour
    {
        public float Angle = 8f;
        public float Speed = 20f;

        private void Update()
        {
            transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(Time.unscaledTime * Speed) * Angle);
        }

        private void OnDisable()
        {
            transform.localEulerAngles = Vector3.zero;
        }
    }
}
