/*
 * Persistent singleton pool of camera and anchor pairs used for render-to-texture views. Get takes
 * the last free entry, moves it to the in-use list and activates its camera, or returns null when
 * none is free. Free deactivates the camera and moves the entry back to the free list.
 */
using GameLibrary.Core.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Utils {

	[System.Serializable]
	public class RenderToTextureObjectData {
		public Transform objetToRenderPosition;
		public Camera cameraReference;
	}
	
	public class DRATAVIORenderToTexturePool : PersistentSingleton<DRATAVIORenderToTexturePool> {
		public List<RenderToTextureObjectData> renderToTextureObjectPool;
		public List<RenderToTextureObjectData> renderToTextureObjectInUse;

		public RenderToTextureObjectData GetRenderToTextureObject () {
			if (this.renderToTextureObjectPool.Count <= 0) {
				return null;
			}
			
			// Taking from the end makes the pool last-in, first-out and avoids shifting the list
			// on removal.
			RenderToTextureObjectData renderToTextureObject = renderToTextureObjectPool[renderToTextureObjectPool.Count - 1];
			this.renderToTextureObjectPool.RemoveAt(renderToTextureObjectPool.Count - 1);
			this.renderToTextureObjectInUse.Add(renderToTextureObject);
			renderToTextureObject.cameraReference.gameObject.SetActive(true);
			return renderToTextureObject;
		}

		public void FreeRenderToTextureObject (RenderToTextureObjectData renderToTextureObject) {
			renderToTextureObject.cameraReference.gameObject.SetActive(false);
			this.renderToTextureObjectInUse.Remove(renderToTextureObject);
			this.renderToTextureObjectPool.Add(renderToTextureObject);
		}

	}
}
