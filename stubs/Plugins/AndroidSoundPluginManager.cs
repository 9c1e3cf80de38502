// Stand-in for the AndroidSoundPluginManager bridge to Android's SoundPool. No sound plays: it keeps
// whether it was set up and the sounds it was asked to play.
using System.Collections.Generic;

public static class AndroidSoundPluginManager
{
	public static bool ClassInitialized { get; private set; }
	public static bool SoundInitialized { get; private set; }
	/// <summary>(sound id, volume) of each play request.</summary>
	public static readonly List<KeyValuePair<int, float>> Played = new List<KeyValuePair<int, float>>();

	public static void AndroidClassInit() { ClassInitialized = true; }
	public static void AndroidSoundInit() { SoundInitialized = true; }
	public static void AndroidSoundPoolPlayAndVolumeSet(int soundId, float volume) { Played.Add(new KeyValuePair<int, float>(soundId, volume)); }
}
