/*
 * Pins down engine behaviour the game depends on: when coroutines resume under frame, scaled-time
 * and real-time waits, when destroyed objects start comparing equal to null, and how Instantiate
 * remaps references inside a copied hierarchy. Each test drives the loop through EngineLoop and
 * reads the results from a Recorder component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace ECDS2017.Tests
{
    /// The engine rules the game's code leans on.
    public class EngineTests : EngineTest
    {
        /// <summary>
        /// Records each coroutine step as a string; Other holds a reference to another Recorder so
        /// Instantiate's remapping can be checked.
        /// </summary>
        private sealed class Recorder : MonoBehaviour
        {
            public readonly List<string> Log = new List<string>();
            public Recorder Other;

            public IEnumerator Run()
            {
                Log.Add("start");
                yield return null;
                Log.Add("next frame");
                yield return Nested();
                yield return new WaitForSeconds(1f);
                Log.Add("scaled second " + Time.time.ToString("0.0"));
                yield return new WaitForSecondsRealtime(1f);
                Log.Add("real second");
            }

            private IEnumerator Nested()
            {
                // Resumes only once the global frame counter reaches 5, however many frames have
                // already run.
                yield return new WaitUntil(() => Time.frameCount >= 5);
                Log.Add("nested");
            }
        }

        [Fact]
        public void CoroutinesWaitFramesScaledAndRealTime()
        {
            Recorder r = new GameObject("r").AddComponent<Recorder>();
            // StartCoroutine runs the body up to its first yield at once, so "start" is logged
            // before any frame.
            r.StartCoroutine(r.Run());
            Assert.Equal(new[] { "start" }, r.Log);
            EngineLoop.Frame();
            Assert.Equal("next frame", r.Log[1]);
            EngineLoop.RunUntil(() => r.Log.Count == 3, 1f);
            Assert.Equal("nested", r.Log[2]);

            // With timeScale 0, the scaled WaitForSeconds cannot finish, so 2 s of real time add
            // no entries.
            Time.timeScale = 0f;
            float realStart = Time.realtimeSinceStartup;
            EngineLoop.RunFor(2f);
            Assert.Equal(3, r.Log.Count);
            Time.timeScale = 1f;
            EngineLoop.RunUntil(() => r.Log.Count == 5, 5f);
            Assert.StartsWith("scaled second", r.Log[3]);
            Assert.Equal("real second", r.Log[4]);
            // Real time counts the 2 s pause plus both one-second waits, about 4 s, while
            // Time.time skipped the pause; the real interval therefore exceeds total scaled time.
            Assert.True(Time.realtimeSinceStartup - realStart > Time.time);
        }

        [Fact]
        public void DestroyedObjectsEqualNullAtTheEndOfTheFrame()
        {
            GameObject go = new GameObject("go");
            Recorder r = go.AddComponent<Recorder>();
            // Destroy is deferred, so the component still compares non-null until the frame ends.
            Object.Destroy(go);
            Assert.True(r != null);
            EngineLoop.Frame();
            Assert.True(r == null);
            // A destroyed GameObject converts to false through the engine's bool conversion, not
            // through a null reference.
            Assert.False(go);
            Assert.Null(Object.FindObjectOfType<Recorder>());
        }

        [Fact]
        public void InstantiatePointsReferencesInsideTheHierarchyAtTheClones()
        {
            // The prefab is built as an asset, so it is not in the scene and FindObjectOfType
            // finds none of its Recorders.
            GameObject prefab = EngineLoop.Asset(() =>
            {
                GameObject root = new GameObject("prefab");
                GameObject child = new GameObject("child");
                child.transform.SetParent(root.transform);
                Recorder a = root.AddComponent<Recorder>();
                a.Other = child.AddComponent<Recorder>();
                return root;
            });
            Assert.Null(Object.FindObjectOfType<Recorder>());

            Recorder clone = Object.Instantiate(prefab).GetComponent<Recorder>();
            Assert.Equal("prefab(Clone)", clone.name);
            // The reference to the child inside the prefab now points at the clone's own child,
            // not at the prefab's.
            Assert.Same(clone.transform.GetChild(0).GetComponent<Recorder>(), clone.Other);
            Assert.NotSame(prefab.GetComponent<Recorder>().Other, clone.Other);
        }
    }
}
