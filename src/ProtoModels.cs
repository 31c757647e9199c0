using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// What the game saves through ProtoIO: one [ProtoContract] class per saved record.
/// </summary>
namespace ProtoModels
{
	/// <summary>
	/// A member of a league or a tournament. difficulty is a PlayerInventory.Item number, drawn as
	/// that many stars.
	/// </summary>
	[ProtoContract]
	public class LeagueMemberDAO
	{
		[ProtoMember(1)] public string name;
		[ProtoMember(2)] public int flag;
		[ProtoMember(3)] public int difficulty;
		[ProtoMember(4)] public bool isHuman;
		[ProtoMember(5)] public int wins;
		[ProtoMember(6)] public int points;
		[ProtoMember(7)] public int prevRank;
	}

	/// <summary>
	/// The medals won in one tournament.
	/// </summary>
	[ProtoContract]
	public class ScoreDAO
	{
		[ProtoMember(1)] public int gold;
		[ProtoMember(2)] public int silver;
		[ProtoMember(3)] public int bronze;
	}

	/// <summary>
	/// The player's settings and progress (PlayerSettings.Model).
	/// </summary>
	[ProtoContract]
	public class PlayerSettingsDAO
	{
		[ProtoMember(1)] public bool boughtPro;
		[ProtoMember(2)] public bool shownTutorial;
		[ProtoMember(3)] public bool shownMainMenuTutorial;
		[ProtoMember(4)] public int leagueGamesPlayed;
		[ProtoMember(5)] public int arcadeGamesPlayed;
		[ProtoMember(6)] public int score;
		[ProtoMember(7)] public int coins;
	}

	/// <summary>
	/// What the player owns: bought in-app product ids and bought tournament numbers.
	/// </summary>
	[ProtoContract]
	public class PlayerInventoryDAO
	{
		[ProtoMember(1)] public List<string> inApps = new List<string>();
		[ProtoMember(2)] public List<int> tournaments = new List<int>();
	}
}
