using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DRATAVIO.ECDS2017;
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
            // each index padded to four digits, so ordinal string order is numeric order: 0009
            // before 0010, where plain 9 and 10 would sort the other way; this holds up to 9999
            // siblings
            StringBuilder key = new StringBuilder();
            for (Transform t = _t; t != null; t = t.parent)
            {
                // the walk goes up from the object, so each parent's index goes in front; a
                // parent's key is a prefix of its children's and so sorts before them
                key.Insert(0, t.GetSiblingIndex().ToString("D4") + "/");
            }
            return key.ToString();
        }

        private static IEnumerable<T> Visible<T>() where T : Component
        {
            // FindObjectsOfType leaves out inactive objects; this also drops disabled behaviours,
            // while a component that is no Behaviour always passes
            return Object.FindObjectsOfType<T>().Where(c => !(c is Behaviour b) || b.enabled);
        }

        // while a popup is open, its background covers the whole screen: a touch reaches only the topmost popup
        private static bool Reachable(Component _c)
        {
            UIBackendAddon ui = GameApp.IsInstanceValid ? GameApp.Instance.GetAddon<UIBackendAddon>(UIBackendAddon.ADDON_TOKEN) : null;
            PopupWindow popup = ui != null && ui.WindowManager != null ? ui.WindowManager.CurrentPopup : null;
            // with no app, no UI addon or no loaded popup, nothing is blocked
            return popup == null || !popup.IsLoaded || _c.transform.IsChildOf(popup.ViewController.transform);
        }

        /// Presses the topmost visible button or toggle of that name, as a touch would ("name#2": the second of
        /// that name on screen); under an open popup, only the topmost popup's.
        public static bool Tap(string _name)
        {
            // a control found by its name wins over any text that reads the same
            Selectable target = Find<Selectable>(_name);
            // or else the one button of the item that shows that text (a store's pack by its title, amount or price)
            Component label = target != null ? null : Visible<Component>()
                .Where(c => string.Equals(((c as TMP_Text)?.text ?? (c as Text)?.text)?.Trim(), _name, System.StringComparison.OrdinalIgnoreCase) && Reachable(c))
                .OrderBy(c => Order(c.transform), System.StringComparer.Ordinal).LastOrDefault();
            // climb from the label to the nearest ancestor holding exactly one reachable,
            // interactable control; an ancestor with none passes the search upward, one with two
            // or more ends it with no target, since the text then points at no single button
            for (Transform t = label != null ? label.transform : null; t != null && target == null; t = t.parent)
            {
                Selectable[] inside = t.GetComponentsInChildren<Selectable>().Where(s => s.enabled && s.IsInteractable() && Reachable(s)).ToArray();
                if (inside.Length > 1)
                {
                    break;
                }
                target = inside.FirstOrDefault();
            }
            // or else the immediate-mode GUI button of that text drawn in the last frame (it answers in the next)
            return target != null ? target.Press() : GUI.Press(_name);
        }

        /// Drags the visible slider of that name to the value, or picks that entry (from 0) of the dropdown.
        public static bool Set(string _name, float _value)
        {
            Slider target = Find<Slider>(_name);
            // the slider is tried first, so a dropdown of the same name is left alone; the slider
            // keeps the value inside its own min and max
            Dropdown dropdown = target != null ? null : Find<Dropdown>(_name);
            if (target != null)
            {
                target.value = _value;
            }
            else if (dropdown != null)
            {
                // the cast truncates toward zero: 2.9 picks entry 2, -0.5 picks entry 0
                dropdown.value = (int)_value;
            }
            return target != null || dropdown != null;
        }

        /// A finger pressed at _from, moved to _to over the next frames with that pressure, then lifted (screen pixels).
        public static void Drag(Vector2 _from, Vector2 _to, float _pressure)
        {
            const int steps = 10;
            Vector2 at = _from;
            // i runs 0 to 11, twelve frames: Began at _from, Moved at tenths of the way for i 1 to
            // 10, then Ended at _to with zero delta, as the lerp caps i at steps
            for (int i = 0; i <= steps + 1 && !EngineLoop.QuitRequested; i++)
            {
                Vector2 next = Vector3.Lerp(_from, _to, System.Math.Min(i, steps) / (float)steps);
                Input.SetTouches(new Touch
                {
                    position = next, deltaPosition = next - at, pressure = System.Math.Min(_pressure, Input.MaximumPossiblePressure), maximumPossiblePressure = Input.MaximumPossiblePressure,
                    phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved
                });
                // the next delta is measured from this frame's point, so the first frame's delta
                // is zero
                at = next;
                EngineLoop.Frame();
            }
            // no touches for the frames after; a drag cut short by a quit request is cleared here
            // without an Ended phase
            Input.SetTouches();
        }

        private static T Find<T>(string _name) where T : Selectable
        {
            // anything after a second '#' is ignored
            string[] parts = _name.Split('#');
            List<T> found = Visible<T>().Where(s => string.Equals(NameOf(s), parts[0], System.StringComparison.OrdinalIgnoreCase) && s.IsInteractable() && Reachable(s))
                .OrderBy(s => Order(s.transform), System.StringComparer.Ordinal).ToList();
            // without an index, the topmost (last in order) match; with one, counted from the
            // first drawn, so "#1" is the bottom-most; an index of 0, past the count or not a
            // number gives null
            return parts.Length == 1 ? found.LastOrDefault() : int.TryParse(parts[1], out int n) ? found.ElementAtOrDefault(n - 1) : null;
        }

        // the name a control goes by: an entry of a list by the item it shows (a car, a paint…), else its own
        private static string NameOf(Selectable _control)
        {
            // any component deriving from a ProxyItem<> marks a list entry; its Item property is
            // read by reflection, as the item type differs per list
            MonoBehaviour entry = _control.GetComponents<MonoBehaviour>().FirstOrDefault(m => IsProxyItem(m.GetType()));
            Object item = entry != null ? entry.GetType().GetProperty("Item").GetValue(entry) as Object : null;
            // the Unity null check also treats a destroyed item as absent; an Item that is no
            // UnityEngine.Object falls back to the control's own name
            return item != null ? item.name : _control.name;
        }

        private static bool IsProxyItem(System.Type _type)
        {
            // base types are walked so a subclass of a closed ProxyItem<X> counts too; comparing
            // the open generic definition matches every X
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
                // the current window first, then the popup stack reversed so the topmost popup
                // prints last, then the loading window while shown; null or unloaded entries are
                // skipped below
                IEnumerable<Window> open = new Window[] { windows.CurrentWindow }.Concat(Enumerable.Reverse(windows.PopupStack))
                    .Concat(windows.IsLoadingWindowShown ? new Window[] { windows.LoadingWindow } : new Window[0]);
                foreach (Window window in open.Where(w => w != null && w.IsLoaded))
                {
                    List<Component> inside = shown.Where(c => c.transform.IsChildOf(window.ViewController.transform)).ToList();
                    Print(text, window.WindowId + (window is PopupWindow ? " (popup)" : window is LoadingWindow ? " (loading)" : ""), inside);
                    // taking the window's elements out keeps them from printing again in the scene
                    // groups
                    shown = shown.Except(inside).ToList();
                }
            }
            // the rest grouped by their nearest view-controller ancestor; elements with none fall
            // under a null key, printed as "scene" and sorted first, since the empty key precedes
            // any index key
            foreach (IGrouping<Transform, Component> group in shown.GroupBy(WindowOf).OrderBy(g => g.Key != null ? Order(g.Key) : "", System.StringComparer.Ordinal))
            {
                Print(text, group.Key != null ? group.Key.name : "scene", group);
            }
            if (GUI.Drawn.Count > 0)
            {
                text.AppendLine("[GUI]" + string.Concat(GUI.Drawn.Select(d => "\n  " + (d.Value ? "<" + d.Key + ">" : d.Key.Trim()))));
            }
            GarageStandCarSelector stand = Object.FindObjectOfType<GarageStandCarSelector>();
            if (stand != null)
            {
                // only active children of the stand; sharedMaterial is read so printing gives no
                // renderer its own material copy, and a repeated material name prints once
                text.AppendLine("[garage stand] " + string.Join(", ", Enumerable.Range(0, stand.transform.childCount)
                    .Select(i => stand.transform.GetChild(i).gameObject).Where(g => g.activeSelf)
                    .Select(g => g.name + string.Concat(g.GetComponentsInChildren<Renderer>().Select(r => " (" + r.sharedMaterial.name + ")").Distinct()))));
            }
            if (IronSource.Banner != null)
            {
                text.AppendLine("[banner] " + IronSource.Banner);
            }
            // the garage's free view: its orbit camera the only garage camera on
            foreach (DRATAVIO_OrbitCamera orbit in Visible<DRATAVIO_OrbitCamera>().Where(o => Visible<Camera>().Count(c => c.transform.parent == o.transform.parent) == 1))
            {
                Vector3 angles = orbit.transform.eulerAngles;
                // (a + 540) % 360 - 180 brings an angle from 0..360 into -180..180: 350° prints as
                // -10°, 10° stays 10°
                text.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[orbit camera] round the stand: yaw {0:0}°, pitch {1:0}°, {2:0.#} m away",
                    (angles.y + 540f) % 360f - 180f, (angles.x + 540f) % 360f - 180f, Vector3.Distance(orbit.transform.position, orbit.demoObject.position)));
            }
            foreach (MaterialDropdown paints in Visible<MaterialDropdown>())
            {
                text.AppendLine("[materials] " + string.Join(", ", paints.meshes.Select(m => m.name + " (" + m.sharedMaterial.name + ")")));
            }
            GameObject car = GameObject.FindWithTag("Player");
            RCC_Camera view = Object.FindObjectOfType<RCC_Camera>();
            if (car != null && view != null)
            {
                Vector3 p = car.transform.position;
                string[] scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
                // FindObjectsOfType here, not Visible: a disabled blip renderer on an active
                // object still lists
                string[] blips = Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.name.StartsWith("[BLIP]")).Select(s => s.sprite.name).ToArray();
                text.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[driving] {0} at ({1:0.#}, {2:0.#}, {3:0.#}), {4} on; scenes {5}; minimap blips {6}",
                    car.name, p.x, p.y, p.z, view.currentCameraReference.name, string.Join(", ", scenes), blips.Length > 0 ? string.Join(", ", blips) : "none"));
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
            text.Append(DrivingEffects());
            return text.ToString();
        }

        // what the driving effects do that shows nowhere else: the HUD's chest effects that play, the car's brake lights
        // and blob shadow, the view's distances (its far camera, the culled layers, the fog) and how far it rose over the
        // ground, the reward boxes turning, their flares facing the camera and their sparkles run on in a pause
        private static string DrivingEffects()
        {
            StringBuilder text = new StringBuilder();
            System.Globalization.CultureInfo en = System.Globalization.CultureInfo.InvariantCulture;
            // canAnimate is private; the name must match exactly, as GetField returns null for a
            // field it cannot find
            FieldInfo animating = typeof(Dratavio_Tween).GetField("canAnimate", BindingFlags.Instance | BindingFlags.NonPublic);
            string[] chestFX = Visible<DratavioUIFX_ComplexTween>().Where(fx => fx.fx_Array.Any(t => (bool)animating.GetValue(t))).Select(fx => fx.name).ToArray();
            if (chestFX.Length > 0)
            {
                text.AppendLine("[HUD effects] " + string.Join(", ", chestFX));
            }
            foreach (BrakeLightsEffect car in Visible<BrakeLightsEffect>())
            {
                Transform blob = car.GetComponent<DRATAVIOShadowBehaviour>().shadowTransform;
                // a light counts as lit when its start size, read from the size curve's constant,
                // is above zero
                text.AppendLine(string.Format(en, "[car] brake lights {0}, shadow {1}", car.brakeLights.Any(l => l.main.startSize.constant > 0f) ? "lit" : "off",
                    blob.gameObject.activeSelf ? string.Format(en, "at y {0:0.#}, alpha {1:0.##}", blob.position.y, blob.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_TintColor").a) : "none"));
            }
            RCC_Camera rcc = Object.FindObjectOfType<RCC_Camera>();
            AdaptCamerasToPerformance adapt = rcc != null ? rcc.GetComponent<AdaptCamerasToPerformance>() : null;
            if (adapt != null)
            {
                Camera near = rcc.currentCameraReference;
                // the far camera sits at the same index as the near one in closeCamerasReference
                Camera far = adapt.farCamerasReference[System.Array.IndexOf(adapt.closeCamerasReference, near)];
                // a layer cull distance of 0 means the layer uses the far clip plane, so only
                // nonzero ones shorter than it print
                text.AppendLine(string.Format(en, "[view] {0} to {1} m{2}, {3} from {4} m, fog from {5} m, raised {6:0.#} m", near.name, near.farClipPlane,
                    string.Concat(near.layerCullDistances.Select((d, l) => d > 0f && d < near.farClipPlane ? string.Format(en, " (layer {0} to {1} m)", l, d) : "")),
                    far.name, far.nearClipPlane, adapt.fogSettginsReference.minDistanceView, rcc.wantedHeightAdjustment));
            }
            List<string> boxes = new List<string>();
            foreach (ChestBoxMovements b in Visible<ChestBoxMovements>())
            {
                float paused = b.GetComponentInChildren<ParticleSystem>().time;
                boxes.Add(string.Format(en, "{0} turned {1:0}° with its flares facing {2}{3}", b.name, b.boxRotation.transform.localEulerAngles.y,
                    b.flaresLookAt.target != null ? b.flaresLookAt.target.name : "nothing", paused > 0f ? string.Format(en, " (sparkles ran {0:0.#} s in pauses)", paused) : ""));
            }
            if (boxes.Count > 0)
            {
                text.AppendLine("[reward boxes] " + string.Join("; ", boxes));
            }
            return text.ToString();
        }

        private static void Print(StringBuilder _text, string _header, IEnumerable<Component> _shown)
        {
            _text.AppendLine("[" + _header + "]");
            foreach (Component c in _shown.OrderBy(c => Order(c.transform), System.StringComparer.Ordinal))
            {
                string label = c is Text t ? t.text : c is TMP_Text tmp ? tmp.text : null;
                // blank text is skipped; a Text is never a Selectable, so the else branch only
                // takes controls
                if (label != null && label.Trim().Length > 0)
                {
                    // newlines become " / " to keep each element on one line
                    _text.AppendLine("  " + label.Trim().Replace("\n", " / "));
                }
                else if (c is Selectable s)
                {
                    // unlike Find, non-interactable controls still print, marked (off)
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
                // matched by type name, so any class whose name ends in ViewController counts; the
                // nearest one wins, so a nested window groups apart from its parent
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
            // the drive stops when the car is gone, sits 1 cm or more from where it was last put
            // (the game moved it), has reached the target, or a quit is requested; on the first
            // pass placed is the car's own position
            while (car != null && Vector3.Distance(car.transform.position, placed) < 0.01f && Vector3.Distance(placed, _target) > 0.01f && !EngineLoop.QuitRequested)
            {
                Vector3 delta = _target - placed;
                // 20 m per second of frame time: at a 0.02 s step that is 0.4 m a frame, 100 m in
                // 250 frames
                float step = speed * EngineLoop.FrameStep;
                // within one step of the target the car is put onto it, so it never overshoots
                car.transform.position = placed = delta.magnitude <= step ? _target : placed + delta.normalized * step;
                EngineLoop.Frame();
            }
            // true whenever a car was found, also when the drive ended early
            return true;
        }
    }
}
