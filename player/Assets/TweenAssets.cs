using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DRATAVIO.ECDS2017;
using UnityEngine;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// What the windows, the HUD and the garage set up of the game's tweens and turning objects (the DratavioUIFX_ and
    /// DratavioSceneFX_ tweens, the transform tweener, the rotators, the cinematic camera), and what `show` prints of
    /// those that play.
    public static class TweenAssets
    {
        /// A curve there and back: the target value at half time, the original at the end.
        public static AnimationCurve ThereAndBack()
        {
            return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        }

        /// A UI tween on the target that plays in a loop from the start, set up by _setup (its values, curve, time);
        /// a tween of the alpha or the colour plays on the target's image.
        public static T Loop<T>(Transform _target, System.Action<T> _setup) where T : DratavioUIFX_Tween
        {
            if ((typeof(T) == typeof(DratavioUIFX_TweenAlpha) || typeof(T) == typeof(DratavioUIFX_TweenColor)) && _target.GetComponent<Image>() == null)
            {
                _target.gameObject.AddComponent<Image>();
            }
            T tween = _target.gameObject.AddComponent<T>();
            tween.animationTarget = (RectTransform)_target;
            tween.loop = tween.playOnAwake = true;
            _setup(tween);
            return tween;
        }

        /// The tweens and turning objects that play, each with what it does and its value now.
        public static string[] Playing()
        {
            List<string> playing = new List<string>();
            foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled))
            {
                string what = b is Dratavio_Tween tween && !(bool)Field(typeof(Dratavio_Tween), "canAnimate").GetValue(tween) ? null
                    : b is DratavioUIFX_TweenScale scale ? scale.animationTarget.name + " pulses (scale " + F(scale.animationTarget.localScale.x) + ")"
                    : b is DratavioUIFX_TweenScaleWH size ? size.animationTarget.name + " breathes (size " + F(size.animationTarget.sizeDelta.x) + "x" + F(size.animationTarget.sizeDelta.y) + ")"
                    : b is DratavioUIFX_TweenRotation_Simple wobble ? wobble.animationTarget.name + " wobbles (z " + F(Signed(wobble.animationTarget.localEulerAngles.z)) + ")"
                    : b is DratavioUIFX_TweenPosition_Simple bob ? bob.animationTarget.name + " bobs (y " + F(bob.animationTarget.anchoredPosition3D.y) + ")"
                    : b is DratavioUIFX_TweenAlpha fade ? fade.animationTarget.name + " fades (alpha " + F(fade.animationTarget.GetComponent<Image>().color.a) + ")"
                    : b is DratavioUIFX_TweenColor glow ? glow.animationTarget.name + " glows (blue " + F(glow.animationTarget.GetComponent<Image>().color.b) + ")"
                    : b is DratavioSceneFX_TweenScale halo ? halo.animationTarget.name + " pulses (scale " + F(halo.animationTarget.localScale.x) + ")"
                    : b is DRATAVIO_TransformTweener tweener && (bool)Field(typeof(DRATAVIO_TransformTweener), "Animate").GetValue(tweener)
                        ? tweener.TargetTransform.name + " tweens (z " + F(Signed(tweener.TargetTransform.localEulerAngles.z)) + ")"
                    : b is TextMeshPro_ChangeAlpha label ? label.textMesh.name + " fades (alpha " + F(label.alphaValue) + ")"
                    : b is DRATAVIORotate || b is RotatingObject ? b.name + " turns (" + (b is DRATAVIORotate ? "z " + F(b.transform.localEulerAngles.z) : "y " + F(b.transform.localEulerAngles.y)) + ")"
                    : b is Dratavio_LookAt look && look.target != null ? look.name + " faces " + look.target.name + " (y " + F(look.transform.eulerAngles.y) + ")"
                    : b is DratavioCinematicCameraBehaviour cinematic && cinematic.enableAnimation && cinematic.target != null
                        ? cinematic.name + " cinematic on " + cinematic.target.name + " (yaw " + F(cinematic.transform.eulerAngles.y) + ", FOV " + F(cinematic.targetFOV) + ")"
                    : null;
                if (what != null)
                {
                    playing.Add(what);
                }
            }
            playing.Sort(System.StringComparer.Ordinal);
            return playing.ToArray();
        }

        private static FieldInfo Field(System.Type _type, string _name)
        {
            return _type.GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        private static float Signed(float _angle)
        {
            return _angle > 180f ? _angle - 360f : _angle;
        }

        private static string F(float _value)
        {
            return _value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
