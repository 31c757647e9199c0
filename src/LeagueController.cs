using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ProtoBuf;

using ProtoModels;

/// <summary>
/// The league: the human and 7 AI members meet each other once, one round at a time (circle
/// method, 7 rounds). Each round the human plays its opponent; the round's other pairs are decided
/// by themselves. Rank is by wins, then points. The state is saved to league.bytes after every
/// change and read back on first use of instance.
/// </summary>
public class LeagueController
{
	const string filename = "league.bytes";
	const int aiMembers = 7;
	// Points of a won game; the human's match counts 0 to this until its real score is reported.
	const int gamePoints = 11;
	static readonly TimeSpan waitForNextMatch = TimeSpan.FromMinutes(10);

	static readonly string[] aiNames = {"Chen", "Hans", "Kenji", "Ivan", "Marco", "Lars", "Pierre", "Tom", "Jan", "Carlos"};
	static readonly int[] aiDifficulties = {
		(int)PlayerInventory.Item.EasyModeItem, (int)PlayerInventory.Item.EasyModeItem,
		(int)PlayerInventory.Item.MediumModeItem, (int)PlayerInventory.Item.MediumModeItem, (int)PlayerInventory.Item.MediumModeItem,
		(int)PlayerInventory.Item.HardModeItem, (int)PlayerInventory.Item.HardModeItem};

	private static LeagueController instance_;

	public static LeagueController instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new LeagueController();
			}
			return instance_;
		}
	}

	LeagueDAO model;

	LeagueController()
	{
		if(!ProtoIO.LoadFromFile<LeagueDAO>(filename, out model) || model == null)
		{
			model = new LeagueDAO();
		}
	}

	void Save()
	{
		ProtoIO.SaveToFile(filename, model);
	}

	static void Shuffle<T>(List<T> list)
	{
		for(int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T item = list[i];
			list[i] = list[j];
			list[j] = item;
		}
	}

	/// <summary>
	/// A new league of the human with this flag (member 0) and 7 AI members with other flags.
	/// </summary>
	public void CreateLeagueWithFlag(int flag)
	{
		model = new LeagueDAO();
		model.members.Add(new LeagueMemberDAO { name = "You", flag = flag, isHuman = true });

		var flags = new List<int>();
		for(int i = 0; i < GameConstants.Instance.FlagsFilenames.Length; i++)
		{
			if(i != flag)
				flags.Add(i);
		}
		var names = new List<string>(aiNames);
		var difficulties = new List<int>(aiDifficulties);
		Shuffle(flags);
		Shuffle(names);
		Shuffle(difficulties);
		for(int i = 0; i < aiMembers; i++)
		{
			model.members.Add(new LeagueMemberDAO { name = names[i], flag = flags[i], difficulty = difficulties[i] });
		}
		SetPrevRanks();
		Save();
	}

	public void ResetLeague()
	{
		model = new LeagueDAO();
		Save();
	}

	int RoundCount()
	{
		return model.members.Count - 1;
	}

	public bool isLeagueOver()
	{
		return model.members.Count > 0 && model.round >= RoundCount();
	}

	public bool isLeagueInProgress()
	{
		return model.members.Count > 0 && !isLeagueOver();
	}

	public bool isNextMatchActive()
	{
		if(!isLeagueInProgress())
			return false;
		if(ConfigBase.instance.noWaitingInPro && ConfigBase.instance.isProVersionEnabled)
			return true;
		return DateTime.UtcNow.Ticks >= model.nextMatchTicks;
	}

	public TimeSpan TimeTillNextMatchActive()
	{
		if(isNextMatchActive())
			return TimeSpan.Zero;
		return new TimeSpan(Math.Max(0, model.nextMatchTicks - DateTime.UtcNow.Ticks));
	}

	public int MatchesRemaining()
	{
		return Math.Max(0, RoundCount() - model.round);
	}

	public int MemberCount()
	{
		return model.members.Count;
	}

	public LeagueMemberDAO HumanPlayer()
	{
		return model.members[0];
	}

	/// <summary>
	/// The human's opponent in the coming round (the last round's once the league is over).
	/// </summary>
	public LeagueMemberDAO NextOpponent()
	{
		int round = Math.Min(model.round, RoundCount() - 1);
		foreach(int[] pair in PairsForRound(round))
		{
			if(pair[0] == 0)
				return model.members[pair[1]];
		}
		return null;
	}

	/// <summary>
	/// Circle method: member 0 stays in place and the others turn one place each round; the first
	/// of the circle meets the last, the second the one before last, and so on.
	/// </summary>
	List<int[]> PairsForRound(int round)
	{
		int n = model.members.Count;
		int[] circle = new int[n];
		for(int i = 1; i < n; i++)
		{
			circle[i] = 1 + (i - 1 + round) % (n - 1);
		}
		var pairs = new List<int[]>();
		for(int i = 0; i < n / 2; i++)
		{
			pairs.Add(new int[] { circle[i], circle[n - 1 - i] });
		}
		return pairs;
	}

	/// <summary>
	/// Best first: most wins, then most points; ties keep the members' order.
	/// </summary>
	public List<LeagueMemberDAO> CreateListSortedByRank()
	{
		return model.members.OrderByDescending(m => m.wins).ThenByDescending(m => m.points).ToList();
	}

	/// <summary>
	/// Zero-based; member must be one of this league's members (compared by reference).
	/// </summary>
	public int RankForMember(LeagueMemberDAO member)
	{
		return CreateListSortedByRank().IndexOf(member);
	}

	void SetPrevRanks()
	{
		List<LeagueMemberDAO> sorted = CreateListSortedByRank();
		for(int i = 0; i < sorted.Count; i++)
		{
			sorted[i].prevRank = i;
		}
	}

	/// <summary>
	/// sign 1 counts a game's result, -1 takes it back.
	/// </summary>
	static void ApplyResult(LeagueMemberDAO a, LeagueMemberDAO b, int aPoints, int bPoints, int sign)
	{
		a.points += sign * aPoints;
		b.points += sign * bPoints;
		if(aPoints > bPoints)
			a.wins += sign;
		else
			b.wins += sign;
	}

	/// <summary>
	/// Plays the coming round: the other pairs are decided here (the higher difficulty more likely
	/// to win), the human's match counts as a loss until ReportGameScore reports it, and the next
	/// match waits.
	/// </summary>
	public void AdvanceToNextRound()
	{
		SetPrevRanks();
		foreach(int[] pair in PairsForRound(model.round))
		{
			LeagueMemberDAO a = model.members[pair[0]];
			LeagueMemberDAO b = model.members[pair[1]];
			if(pair[0] == 0)
			{
				model.pendingOpponent = pair[1];
				model.humanResultPending = true;
				ApplyResult(a, b, 0, gamePoints, 1);
				continue;
			}
			float chanceOfA = 0.5f + 0.15f * (a.difficulty - b.difficulty);
			int loserPoints = UnityEngine.Random.Range(0, gamePoints - 1);
			if(UnityEngine.Random.Range(0f, 1f) < chanceOfA)
				ApplyResult(a, b, gamePoints, loserPoints, 1);
			else
				ApplyResult(a, b, loserPoints, gamePoints, 1);
		}
		model.round++;
		model.nextMatchTicks = DateTime.UtcNow.Add(waitForNextMatch).Ticks;
		Save();
	}

	/// <summary>
	/// The real score of the human's match of the last advanced round replaces its counted loss;
	/// only once per round.
	/// </summary>
	public void ReportGameScore(int playerPoints, int opponentPoints)
	{
		if(!model.humanResultPending)
			return;
		LeagueMemberDAO human = HumanPlayer();
		LeagueMemberDAO opponent = model.members[model.pendingOpponent];
		ApplyResult(human, opponent, 0, gamePoints, -1);
		ApplyResult(human, opponent, playerPoints, opponentPoints, 1);
		model.humanResultPending = false;
		Save();
	}
}

namespace ProtoModels
{
	/// <summary>
	/// The saved league: members (the human first), rounds played, when the next match unlocks
	/// (UTC ticks), and whether the human's match of the last round still counts as a loss.
	/// </summary>
	[ProtoContract]
	public class LeagueDAO
	{
		[ProtoMember(1)] public List<LeagueMemberDAO> members = new List<LeagueMemberDAO>();
		[ProtoMember(2)] public int round;
		[ProtoMember(3)] public long nextMatchTicks;
		[ProtoMember(4)] public bool humanResultPending;
		[ProtoMember(5)] public int pendingOpponent;
	}
}
