/*
 * Holds the player's progress in static fields and mirrors it to PlayerPrefs and to an
 * achievements client. Load must run first. It allocates the type counters, restores counts, skips
 * and flags, rebuilds the star total from stored level and puzzle scores, and works out the unlock
 * limits in max. After that, the total_smiles and stars setters and AddUpTypes push achievement
 * progress whenever the service reports ready.
 */
using UnityEngine;

static class Player
{
	public static bool loaded, deluxe;
	public static int skips;
	public static int[] scores, max;

	private static int _total_smiles, _stars;
	private static int[] _types;

	public static int total_smiles {
		get {
			return _total_smiles;
		}
		set {
			_total_smiles = value;
			Debug.Log ("SET TOTAL SMILES: " + value + " " + AGSClient.IsServiceReady ());
			// Progress scales with the total; for example, 25 smiles sends 100, 250, 100, 25, 2.5
			// and 1 for smiles1 through smiles6.
			if (value > 0 && AGSClient.IsServiceReady ()) {
				AGSAchievementsClient.UpdateAchievementProgress ("smiles1", 100f);
				AGSAchievementsClient.UpdateAchievementProgress ("smiles2", value * 10f);
				AGSAchievementsClient.UpdateAchievementProgress ("smiles3", value * 4f);
				AGSAchievementsClient.UpdateAchievementProgress ("smiles4", value);
				AGSAchievementsClient.UpdateAchievementProgress ("smiles5", value * 0.1f);
				AGSAchievementsClient.UpdateAchievementProgress ("smiles6", value * 0.04f);
			}
			PlayerPrefs.SetInt ("TOTAL_SMILES", value);
		}
	}

	public static int stars {
		get {
			return _stars;
		}
		set {
			_stars = value;

			// During the first Load, loaded is still false while stars is being incremented, so
			// those intermediate values are not reported.
			if (loaded && value > 0 && AGSClient.IsServiceReady ()) {
				AGSAchievementsClient.UpdateAchievementProgress ("stars1", value * 20f);
				AGSAchievementsClient.UpdateAchievementProgress ("stars2", value * 10f);
				AGSAchievementsClient.UpdateAchievementProgress ("stars3", value * 4f);
				AGSAchievementsClient.UpdateAchievementProgress ("stars4", value * 2f);
				AGSAchievementsClient.UpdateAchievementProgress ("stars5", value);
				AGSAchievementsClient.UpdateAchievementProgress ("stars6", value * 0.5f);
			}
		}
	}

	public static void AddUpTypes (int[] types)
	{
		// Loops over TYPE.names, so types must be at least that long, and _types (12 entries) must
		// already have been allocated by Load.
		for (int i = 0; i < TYPE.names.Length; i++) {
			_types [i] += types [i];
			if (AGSClient.IsServiceReady ()) {
				AGSAchievementsClient.UpdateAchievementProgress (TYPE.names [i].ToLower (), _types [i] * 2f);
			}
			PlayerPrefs.SetInt ("TYPE_" + i, _types [i]);
		}
	}

	public static void Load ()
	{
		_types = new int[12];
		for (int i = 0; i < _types.Length; i++) {
			if (PlayerPrefs.HasKey ("TYPE_" + i)) {
				_types [i] = PlayerPrefs.GetInt ("TYPE_" + i);
			}
		}
		// Assigns the backing field directly, so restoring the total neither rewrites PlayerPrefs
		// nor sends achievement updates.
		_total_smiles = PlayerPrefs.HasKey ("TOTAL_SMILES") ? PlayerPrefs.GetInt ("TOTAL_SMILES") : 0;

		if (!PlayerPrefs.HasKey ("SK")) {
			// On the first run, a default of 5 skips is written.
			PlayerPrefs.SetInt ("SK", skips = 5);
		}
		else {
			skips = PlayerPrefs.GetInt ("SK");
		}
		
		deluxe = PlayerPrefs.HasKey ("DX");
		Play.mute = PlayerPrefs.HasKey ("MUTE");
		stars = 0;
		scores = new int[Level.list.Length + Level.puzzles.Length];
		max = new int[2] {-1, -1};
		string key;
		
		// Levels are read in order until the first missing key; that index becomes max[0] and
		// every later level is zeroed. If every level has a key, max[0] is set to 60 afterwards.
		for (int i = 0; i < Level.list.Length; i++) {
			if (max [0] == -1) {
				key = "L" + i;
				if (PlayerPrefs.HasKey (key)) {
					scores [i] = PlayerPrefs.GetInt (key);
					// Any positive score earns one star, and bits 2 and 4 each add one more: a
					// score of 7 gives 3 stars, 5 gives 2, and 1 gives 1.
					if (scores [i] > 0) {
						stars++;
						if ((scores [i] & 2) > 0) {
							stars++;
						}
						if ((scores [i] & 4) > 0) {
							stars++;
						}
					}
				}
				else {
					max [0] = i;
				}
			}
			else {
				scores [i] = 0;
			}
		}

		if (max [0] == -1) {
			max [0] = 60;
		}
		
		for (int i = 0; i < Level.puzzles.Length; i++) {
			int j = Level.list.Length + i;
			key = "P" + i;
			scores [j] = PlayerPrefs.HasKey (key) ? PlayerPrefs.GetInt (key) : 0;

			if (scores [j] > 0) {
				stars++;
				if ((scores [j] & 2) > 0) {
					stars++;
				}
				if ((scores [j] & 4) > 0) {
					stars++;
				}
			}
		}

		// Scans from the highest threshold down, so max[1] becomes the highest index whose
		// threshold the star total reaches. For example, thresholds {0, 10, 30} with 12 stars give
		// 1. If no threshold is reached, max[1] stays -1.
		for (int i = Level.puzzleUnlocks.Length - 1; i >= 0; i--) {
			if (stars >= Level.puzzleUnlocks[i]) {
				max [1] = i;
				break;
			}
		}

		loaded = true;
	}
}
