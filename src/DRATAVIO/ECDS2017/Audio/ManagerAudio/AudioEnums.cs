/*
 * Sound enums: music and ambient zones numbered from 1 (Menu 1 to Airport 4), UI and crash sound
 * kinds, and the music start choices.
 */
namespace DRATAVIO.ECDS2017.Audio.ManagerAudio
{
	public enum MUSIC_ZONE
	{
		Menu = 1,
		City,
		Offroad,
		Airport
	}

	public enum AMBIENT_ZONE
	{
		Menu = 1,
		City,
		Offroad,
		Airport
	}

	public enum UI_SOUND_TYPE
	{
		Click,
		Back
	}

	public enum CRASHABLE_SOUND_TYPE
	{
		Wood,
		Metal
	}

	public enum InitiliazeMethod
	{
		playMusicMenu,
		playMusicCity,
		playMusicOffroad,
		playMusicAirport,
		playMusicStart
	}
}
