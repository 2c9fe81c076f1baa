using System;
using System.Collections;
using GameLibrary.Core.UI.Windows.Animation.Model;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.Core.UI.Windows.Animation.Component
{
    /// Plays a window's animations in real time (the UI animates while the game is paused); a loop plays on until
    /// the next animation, any other raises OnAnimationEndEvent when its clip ends.
    public class WindowAnimator : MonoBehaviour
    {
        [Serializable]
        public class AnimationEndEvent : UnityEvent<GUIAnimation> { }

        public AnimationEndEvent OnAnimationEndEvent = new AnimationEndEvent();

        public void Play(GUIAnimationContext _current, GUIAnimation _animation)
        {
            if (_current != GUIAnimationContext.None)
            {
                StopAllCoroutines();
            }

            StartCoroutine(PlayAnimation(_animation));
        }

        private IEnumerator PlayAnimation(GUIAnimation _animation)
        {
            do
            {
                yield return new WaitForSecondsRealtime(_animation.Animation.length);
            }
            while (_animation.AnimationContext == GUIAnimationContext.Loop);

            OnAnimationEndEvent.Invoke(_animation);
        }
    }
}
