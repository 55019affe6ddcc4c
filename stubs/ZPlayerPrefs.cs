// Stand-in for ZPlayerPrefs, the secure-prefs asset: ints kept in Unity's PlayerPrefs (no encryption here).
using UnityEngine;

public static class ZPlayerPrefs
{
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	// `secure` chooses the encrypted store in the asset; this stand-in has one plain store.
	public static int GetInt(string key, int defaultValue, bool secure)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
}
