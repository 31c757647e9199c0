/*
 * Keeps one lazily created shared instance holding fourteen flag image file names, readable as the
 * whole array or by index.
 */
using UnityEngine;

public class GameConstants : Object {

	private static GameConstants instance = null;

	private string[] flagsFilenames = {"chech-flag.png", "china-flag.png", "germany-flag.png", "great-britan-flag.png", "japan-flag.png", "romanian-flag.png", "russia-flag.png",
									   "south-corea-flag.png", "sweeden-flag.png", "united-states-flag.png", "france-flag.png", "italy-flag.png", "poland-flag.png", "spain-flag.png"};

	protected GameConstants() {
	}

	public static GameConstants Instance {
		get {
			if(GameConstants.instance == null) {
				GameConstants.instance = new GameConstants();
			}
			return GameConstants.instance;
		}
	}

	public string[] FlagsFilenames
	{
		// Hands out the stored array itself, not a copy, so caller changes affect later lookups.
		get {return this.flagsFilenames;}
	}

	public string FlagFilename(int flag)
	{
		// The flag argument must be 0 to 13; any other value throws IndexOutOfRangeException.
		return flagsFilenames[flag];
	}
}
