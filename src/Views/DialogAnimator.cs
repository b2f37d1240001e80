using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// The talking character of a dialog panel. It explains ("Explain") from the moment it is shown;
    /// an appended animation follows the playing one after AnimationLength seconds, unscaled.
    /// </summary>
    public class DialogAnimator : MonoBehaviour
    {
        public const float AnimationLength = 0.3f;

        private string _nextAnimation;
        private float _remainTime;

        public string CurrentAnimation { get; private set; }

        private void OnEnable()
        {
            PlayAnimation("Explain");
        }

        public void PlayAnimation(string animationName)
        {
            CurrentAnimation = animationName;
            _nextAnimation = null;
            _remainTime = AnimationLength;
        }

        public void AppendAnimation(string animationName, bool loop)
        {
            _nextAnimation = animationName;
        }

        public void StopAnimation()
        {
            CurrentAnimation = null;
            _nextAnimation = null;
        }

        private void Update()
        {
            if (_nextAnimation != null)
            {
                _remainTime -= Time.unscaledDeltaTime;
                if (_remainTime <= 0f)
                {
                    PlayAnimation(_nextAnimation);
                }
            }
        }
    }
}
