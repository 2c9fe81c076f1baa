/*
 * Reads tweaks data from the bytes stored in the addon config, unzipping them first when the
 * config says they are compressed, and exposes the result as Data. Initialization hands loading to
 * a separate coroutine, LoadTweaksData, which passes a stream to Deserialize. Deserialize runs the
 * configured reader on a worker thread through Wait4Thread and writes m_data. The config's loaded
 * event is raised after the data is stored.
 */
namespace GameLibrary.Gameplay.Tweaks.Addons
{
	using System;
	using ICSharpCode.SharpZipLib.Zip;
	using ICSharpCode.SharpZipLib.Core;
	using System.IO;
	using System.Collections;
	using Core.App;
	using Config;
	using Core.Addons.Config;
	using Core.Data.Serialization;
	using Core.Addons.Data;
	using Data;
	using Core.Data;
	using Core.Utils.CustomYields;
	using GameLibrary.Gameplay.Tweaks.Data;

	public sealed class TweaksBackendAddon : Core.Addons.BackendAddon
	{
		public TweaksBackendAddon(TweaksBackendAddonConfig _config) : base(_config)
		{
		}
		
		public TweaksData Data { get { return m_data; } }
		
		private TweaksData m_data = null;
		
		
		/// <summary>
		/// ADDON token
		/// MUST be in each Addon to add a static function like 
		/// Core.Addons.AddonsManager.GetAddon(AmplitudeManager.ADDON_TOKEN) as AmplitudeManager
		/// </summary>
		public static string ADDON_TOKEN = "Tweaks";
		
		protected override string AddonName { get { return ADDON_TOKEN; } }
		
		public override AddonData CreateAddonData() {
			return new TweaksBackendAddonData();
		}
		
		protected override IEnumerator InitializeImpl(GameApp _theApp) {
			yield return null;
			
			// If data is already loaded, initialization ends here without starting another load.
			if (m_data != null) {
				yield break;
			}
			
			// The load is started rather than yielded, so IsInitialized is set before loading
			// finishes and Data can still be null at that point.
			_theApp.StartCoroutine(LoadTweaksData());
			
			IsInitialized = true;
		}
		
		protected override void DeinitializedImpl() {
			m_data = null;
		}

		private IEnumerator LoadTweaksData() {
			yield return null; // Give one frame to init data reader with possible autodetections from usersettings
			
			var theAddonConfig = AddonConfig as TweaksBackendAddonConfig;
			
			if (theAddonConfig.IsCompressed) {
				//
				// Uncompress in memory tweaks data
				//
				using (var zipFile = new ZipFile(new MemoryStream(theAddonConfig.TweaksData.bytes))) {
					// read password zipped files
					if (!string.IsNullOrEmpty(theAddonConfig.CompressionPassword)) {
						zipFile.Password = theAddonConfig.CompressionPassword;
					}
					// Only the entry named "data" is read; other entries in the archive are
					// ignored.
					ZipEntry dataEntry = zipFile.GetEntry("data");
					using (Stream zipStream = zipFile.GetInputStream(dataEntry)) {
						using (MemoryStream memoryStream = new MemoryStream()) {
							byte [] buffer = new byte[4096];
							StreamUtils.Copy(zipStream, memoryStream, buffer);
							// Rewound after the copy so the reader starts at the first
							// decompressed byte instead of at the end where the copy left it.
							memoryStream.Position = 0;
							
							// Yielding inside the using blocks keeps the zip and memory streams
							// open until deserialization on the worker thread completes.
							yield return Deserialize("LoadTweaksData (Compressed)", memoryStream);
						} // using memoryStream
					} // using zipStream
				} // using zipFile
			}
			else {
				using (var stream = new MemoryStream(theAddonConfig.TweaksData.bytes))
				{
					yield return Deserialize("LoadTweaksData (Uncompressed)", stream);
				}
			}
			
			// A failed deserialization leaves m_data null, so the loaded event is not raised.
			if (m_data != null) {
				theAddonConfig.OnTweaksLoadedEvent.Invoke();
			}
		}

		private IEnumerator Deserialize(string _name, Stream _stream)
		{
			yield return new Wait4Thread(_name, delegate {
				var theAddonConfig = AddonConfig as TweaksBackendAddonConfig;

				string serializerName = theAddonConfig.SerializerName;
				var reader = DataSerializerFactory.CreateReader(serializerName, new System.Collections.Generic.Dictionary<string, object>() { { "stream", _stream }}, null);
				reader.CreateContext(TweaksData.CONTEXT, null);

				// Create an instance of the configured data class (e.g. "GameLibrary.Gameplay.Tweaks.Data.TweaksData")
				TweaksData newTweaksData = Activator.CreateInstance(Type.GetType(theAddonConfig.TweaksDataClassName)) as TweaksData;

				// DeSerialize DataContainer and all childs if there are
				if (!DataContainerFactory.Deserialize<TweaksData>(reader, TweaksData.CONTEXT, TweaksData.SERIALIZATION_ROOT_NAME, ref newTweaksData))
				{
					// Discards the instance when deserialization reports failure, which also
					// replaces any earlier data with null.
					newTweaksData = null;
				}

				m_data = newTweaksData;

				// The reader's close iterator is run through GameApp.ConsumeIterator inside the
				// worker delegate, after m_data is set.
				GameApp.ConsumeIterator(reader.Close());
			});
		}
	}
}
