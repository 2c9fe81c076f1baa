/*
 * Pre-generates the textures of procedural materials, one library per scene, while reporting
 * progress. A SubstanceLibraryProxy links a scene index to the name of a SubstanceLibrary asset,
 * and that asset is loaded from Resources only when its list is asked for.
 * SubstanceLoader.LoadSceneSubstances picks the proxy for a scene and runs a coroutine that
 * rebuilds or reads each material in turn. Listeners follow this through the two static events: a
 * progress fraction before each material, then a ready signal. The ready signal also fires when no
 * proxy matches the scene or when StopRunning cuts the loading short.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using GameLibrary.Core.Utils.CustomYields;
using GameLibrary.Core.App;

namespace DRATAVIO.ECDS2017.Gameplay.MaterialTools
{
	[CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Substance/Library")]
	public class SubstanceLibrary : ScriptableObject
	{
		public ProceduralMaterial[] substancesToLoad;
	}

	[CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Substance/Library proxy")]
	public class SubstanceLibraryProxy : ScriptableObject
	{
		public int sceneIdx;
		public string substanceLibraryName;
		/// <summary>
		/// Looks the library up in Resources by name on every call, with no caching, and returns
		/// the array held by that asset.
		/// </summary>
		public ProceduralMaterial[] substancesToLoad()
		{
			var _library = Resources.Load(substanceLibraryName) as SubstanceLibrary;
			return _library.substancesToLoad;
		}
	}

	public class SubstanceLoader : MonoBehaviour
	{

		[System.Serializable]
		public class SubstanceProcessEvent : UnityEngine.Events.UnityEvent<float>
		{ }

		[System.Serializable]
		public class SubstanceReadyEvent : UnityEngine.Events.UnityEvent
		{ }

		/// <summary>
		/// These events are static, so every SubstanceLoader shares them and listeners can
		/// subscribe without a reference to a loader.
		/// </summary>
		public static SubstanceProcessEvent OnSubstanceProcessEvent = new SubstanceProcessEvent();
		public static SubstanceReadyEvent OnSubstanceReadyEvent = new SubstanceReadyEvent();

		private const float TIME_TO_CHECK_SUBSTANCE = 0.5f;
		/// <summary>
		/// A material that is still processing is polled at most 4 times, 0.5 s apart in real time,
		/// so the loader waits up to 2 s for it before moving on.
		/// </summary>
		private const int MAX_CHECK_SUBSTANCE = 4;
		public SubstanceLibraryProxy[] substanceLibraries;

		IEnumerator m_loadingRoutine;

		void Start()
		{
			ProceduralMaterial.substanceProcessorUsage = ProceduralProcessorUsage.Half;
		}

		public void LoadSceneSubstances(int _sceneIdx)
		{
			// Only the first proxy with a matching sceneIdx is used, and any later duplicates are
			// ignored. With no match, ready fires at once so that listeners never wait.
			var _libraryProxy = substanceLibraries.FirstOrDefault(_p => _p.sceneIdx == _sceneIdx);
			if (_libraryProxy != null)
			{
				m_loadingRoutine = LoadSubstanceLibrary(_libraryProxy);
				// The coroutine runs on GameApp, so its lifetime follows GameApp and not this
				// component.
				GameApp.Instance.StartCoroutine(m_loadingRoutine);
			}
			else
			{
				OnSubstanceReadyEvent.Invoke();
			}
		}

		public void StopRunning()
		{
			// Fires ready only when a load is running, so a second call does nothing.
			if (m_loadingRoutine != null)
			{
				GameApp.Instance.StopCoroutine(m_loadingRoutine);
				OnSubstanceReadyEvent.Invoke();
				m_loadingRoutine = null;
			}
		}

		IEnumerator LoadSubstanceLibrary(SubstanceLibraryProxy _substanceLibraryProxy)
		{
			var _uncheckedSubstances = _substanceLibraryProxy.substancesToLoad();
			// A float length makes the progress a real division. With 4 materials it reports 0,
			// 0.25, 0.5 and 0.75; 1.0 is never sent, and the ready event follows instead.
			float substancesLength = _uncheckedSubstances.Length;
			for (var i = 0; i < substancesLength; i++)
			{
				OnSubstanceProcessEvent.Invoke(i / substancesLength);
				var actualSubstance = _uncheckedSubstances[i];
				if (!actualSubstance.isCachedDataAvailable)
				{
					actualSubstance.RebuildTextures();
					var limit = 0;
					while (actualSubstance.isProcessing && limit < MAX_CHECK_SUBSTANCE)
					{
						limit++;
						yield return new Wait4SecondsRealtime(TIME_TO_CHECK_SUBSTANCE);
					}

				}
				else
				{
					// With cached data, reading the first generated texture is the only work done,
					// and its result is discarded.
					actualSubstance.GetGeneratedTextures().GetValue(0);
				}
			}
			OnSubstanceReadyEvent.Invoke();
			// Clearing the routine here makes a later StopRunning skip a second ready event.
			m_loadingRoutine = null;
		}

	}
}
