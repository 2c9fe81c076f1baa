using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRATAVIO.ECDS2017.UI.Garage;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Utils;
using GameLibrary.Core.UI.Windows.WindowModel;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// The screen and the touches: what `show` prints, what `tap` presses, and the car that `move` drives.
    public static class PlayerScreen
    {
        // the on-screen order: the object drawn last (deepest, last sibling) is on top
        private static string Order(Transform _t)
        {
            StringBuilder key = new StringBuilder();
            for (Transform t = _t; t != null; t = t.parent)
            {
                key.Insert(0, t.GetSiblingIndex().ToString("D4") + "/");
            }
            return key.ToString();
        }

        private static IEnumerable<T> Visible<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>().Where(c => !(c is Behaviour b) || b.enabled);
        }

        /// Presses the topmost visible button or toggle of that name, as a touch would ("name#2": the second of
        /// that name on screen).
        public static bool Tap(string _name)
        {
            Selectable target = Find<Selectable>(_name);
            // or else the one button of the item that shows that text (a store's pack by its title, amount or price)
            Component label = target != null ? null : Visible<Component>()
                .Where(c => string.Equals(((c as TMP_Text)?.text ?? (c as Text)?.text)?.Trim(), _name, System.StringComparison.OrdinalIgnoreCase))
                .OrderBy(c => Order(c.transform), System.StringComparer.Ordinal).LastOrDefault();
            for (Transform t = label != null ? label.transform : null; t != null && target == null; t = t.parent)
            {
                Selectable[] inside = t.GetComponentsInChildren<Selectable>().Where(s => s.enabled && s.IsInteractable()).ToArray();
                if (inside.Length > 1)
                {
                    break;
                }
                target = inside.FirstOrDefault();
            }
            return target != null && target.Press();
        }

        /// Drags the visible slider of that name to the value.
        public static bool Set(string _name, float _value)
        {
            Slider target = Find<Slider>(_name);
            if (target != null)
            {
                target.value = _value;
            }
            return target != null;
        }

        private static T Find<T>(string _name) where T : Selectable
        {
            string[] parts = _name.Split('#');
            List<T> found = Visible<T>().Where(s => string.Equals(NameOf(s), parts[0], System.StringComparison.OrdinalIgnoreCase) && s.IsInteractable())
                .OrderBy(s => Order(s.transform), System.StringComparer.Ordinal).ToList();
            return parts.Length == 1 ? found.LastOrDefault() : int.TryParse(parts[1], out int n) ? found.ElementAtOrDefault(n - 1) : null;
        }

        // the name a control goes by: an entry of a list by the item it shows (a car, a paint…), else its own
        private static string NameOf(Selectable _control)
        {
            MonoBehaviour entry = _control.GetComponents<MonoBehaviour>().FirstOrDefault(m => IsProxyItem(m.GetType()));
            Object item = entry != null ? entry.GetType().GetProperty("Item").GetValue(entry) as Object : null;
            return item != null ? item.name : _control.name;
        }

        private static bool IsProxyItem(System.Type _type)
        {
            for (System.Type t = _type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ProxyItem<>))
                {
                    return true;
                }
            }
            return false;
        }

        /// The open windows and popups (as the window manager has them, the topmost last) with their visible texts
        /// and buttons; then the UI of the scene, the car on the garage's stand with its paint, the driven car (where,
        /// the camera, the scenes loaded), the ad banner, the effects and the sounds playing.
        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            List<Component> shown = Visible<Component>().Where(c => c is Text || c is TMP_Text || c is Selectable).ToList();
            UIBackendAddon ui = GameApp.IsInstanceValid ? GameApp.Instance.GetAddon<UIBackendAddon>(UIBackendAddon.ADDON_TOKEN) : null;
            if (ui != null && ui.WindowManager != null && ui.WindowManager.Initialized)
            {
                WindowManager windows = ui.WindowManager;
                text.AppendLine("history: " + string.Join(" < ", windows.WindowHistory) + (windows.IsLoadingWindowShown ? "; loading shown" : ""));
                IEnumerable<Window> open = new Window[] { windows.CurrentWindow }.Concat(Enumerable.Reverse(windows.PopupStack))
                    .Concat(windows.IsLoadingWindowShown ? new Window[] { windows.LoadingWindow } : new Window[0]);
                foreach (Window window in open.Where(w => w != null && w.IsLoaded))
                {
                    List<Component> inside = shown.Where(c => c.transform.IsChildOf(window.ViewController.transform)).ToList();
                    Print(text, window.WindowId + (window is PopupWindow ? " (popup)" : window is LoadingWindow ? " (loading)" : ""), inside);
                    shown = shown.Except(inside).ToList();
                }
            }
            foreach (IGrouping<Transform, Component> group in shown.GroupBy(WindowOf).OrderBy(g => g.Key != null ? Order(g.Key) : "", System.StringComparer.Ordinal))
            {
                Print(text, group.Key != null ? group.Key.name : "scene", group);
            }
            GarageStandCarSelector stand = Object.FindObjectOfType<GarageStandCarSelector>();
            if (stand != null)
            {
                text.AppendLine("[garage stand] " + string.Join(", ", Enumerable.Range(0, stand.transform.childCount)
                    .Select(i => stand.transform.GetChild(i).gameObject).Where(g => g.activeSelf)
                    .Select(g => g.name + string.Concat(g.GetComponentsInChildren<Renderer>().Select(r => " (" + r.sharedMaterial.name + ")").Distinct()))));
            }
            if (IronSource.Banner != null)
            {
                text.AppendLine("[banner] " + IronSource.Banner);
            }
            GameObject car = GameObject.FindWithTag("Player");
            RCC_Camera view = Object.FindObjectOfType<RCC_Camera>();
            if (car != null && view != null)
            {
                Vector3 p = car.transform.position;
                string[] scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
                text.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[driving] {0} at ({1:0.#}, {2:0.#}, {3:0.#}), {4} on; scenes {5}",
                    car.name, p.x, p.y, p.z, view.currentCameraReference.name, string.Join(", ", scenes)));
            }
            string[] effects = Visible<ParticleSystem>().Where(s => s.isPlaying).Select(s => s.name).ToArray();
            if (effects.Length > 0)
            {
                text.AppendLine("[effects] " + string.Join(", ", effects));
            }
            string[] tweens = TweenAssets.Playing();
            if (tweens.Length > 0)
            {
                text.AppendLine("[tweens] " + string.Join(", ", tweens));
            }
            string[] sounds = Visible<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToArray();
            if (sounds.Length > 0)
            {
                text.AppendLine("[sound] " + string.Join(", ", sounds));
            }
            return text.ToString();
        }

        private static void Print(StringBuilder _text, string _header, IEnumerable<Component> _shown)
        {
            _text.AppendLine("[" + _header + "]");
            foreach (Component c in _shown.OrderBy(c => Order(c.transform), System.StringComparer.Ordinal))
            {
                string label = c is Text t ? t.text : c is TMP_Text tmp ? tmp.text : null;
                if (label != null && label.Trim().Length > 0)
                {
                    _text.AppendLine("  " + label.Trim().Replace("\n", " / "));
                }
                else if (c is Selectable s)
                {
                    _text.AppendLine("  <" + NameOf(s) + (s is Toggle toggle && toggle.isOn ? " (on)" : "") + (s is Slider slider ? " " + slider.value : "")
                        + (s.IsInteractable() ? "" : " (off)") + ">");
                }
            }
        }

        // the window a UI element belongs to: its nearest ancestor with a view controller
        private static Transform WindowOf(Component _c)
        {
            for (Transform t = _c.transform; t != null; t = t.parent)
            {
                if (t.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name.EndsWith("ViewController")))
                {
                    return t;
                }
            }
            return null;
        }

        /// Drives the player's car to a point, a step each physics frame, so that it meets what lies on the way; the
        /// drive ends early where the game puts the car elsewhere (a respawn, a teleport).
        public static bool MovePlayerCar(Vector3 _target)
        {
            GameObject car = GameObject.FindWithTag("Player");
            if (car == null)
            {
                return false;
            }
            const float speed = 20f;
            Vector3 placed = car.transform.position;
            while (car != null && Vector3.Distance(car.transform.position, placed) < 0.01f && Vector3.Distance(placed, _target) > 0.01f && !EngineLoop.QuitRequested)
            {
                Vector3 delta = _target - placed;
                float step = speed * EngineLoop.FrameStep;
                car.transform.position = placed = delta.magnitude <= step ? _target : placed + delta.normalized * step;
                EngineLoop.Frame();
            }
            return true;
        }
    }
}
