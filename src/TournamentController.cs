using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

using ProtoModels;

/// <summary>
/// A knockout tournament of 8: quarter finals (bracket neighbours 0-1, 2-3, ...), semi finals (the
/// quarter final winners in order), then the final (the semi final winners) and the third place
/// playoff (the semi final losers). The human's match counts as a loss until ReportHumanScore
/// reports it; the other pairs are decided by themselves. The placing adds a medal to that
/// tournament's score. The state is saved to tournament.bytes after every change and read back on
/// first use of instance.
/// </summary>
public class TournamentController
{
	/// <summary>
	/// The buttons of the select screen, in order.
	/// </summary>
	public enum Tournaments
	{
		BronzeCup = 0,
		SilverCup = 1,
		GoldCup = 2
	}

	const string filename = "tournament.bytes";
	const int memberCount = 8;
	// Index in results of the first match of each round: 4 quarter finals, 2 semi finals, then the
	// final and the third place playoff.
	static readonly int[] firstMatchOfRound = {0, 4, 6, 8};

	static readonly string[] tokenFilenames = {"token-bronze-cup.png", "token-silver-cup.png", "token-gold-cup.png"};
	static readonly string[] aiNames = {"Chen", "Hans", "Kenji", "Ivan", "Marco", "Lars", "Pierre", "Tom", "Jan", "Carlos"};

	private static TournamentController instance_;

	public static TournamentController instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new TournamentController();
			}
			return instance_;
		}
	}

	TournamentDAO model;

	TournamentController()
	{
		if(!ProtoIO.LoadFromFile<TournamentDAO>(filename, out model) || model == null)
		{
			model = new TournamentDAO();
		}
	}

	void Save()
	{
		ProtoIO.SaveToFile(filename, model);
	}

	public static string TokenFilenameForTournament(Tournaments tournament)
	{
		return tokenFilenames[(int)tournament];
	}

	public string TokenFilenameForCurrentTournament()
	{
		return TokenFilenameForTournament((Tournaments)model.type);
	}

	/// <summary>
	/// Replaces any previous tournament: the human with this flag at a random place of the bracket
	/// and 7 AI members with other flags, their difficulty stars growing with the type.
	/// </summary>
	public void CreateTournament(int type, int flag)
	{
		model.type = type;
		model.participants = new List<LeagueMemberDAO>();
		model.results = new List<int>();
		model.humanMatchPending = false;
		model.medal = 0;

		var flags = new List<int>();
		for(int i = 0; i < GameConstants.Instance.FlagsFilenames.Length; i++)
		{
			if(i != flag)
				flags.Add(i);
		}
		var names = new List<string>(aiNames);
		int humanPlace = UnityEngine.Random.Range(0, memberCount);
		for(int i = 0; i < memberCount; i++)
		{
			if(i == humanPlace)
			{
				model.participants.Add(new LeagueMemberDAO { name = "You", flag = flag, isHuman = true });
				continue;
			}
			int f = UnityEngine.Random.Range(0, flags.Count);
			int n = UnityEngine.Random.Range(0, names.Count);
			int difficulty = Math.Min((int)PlayerInventory.Item.EasyModeItem + type + UnityEngine.Random.Range(0, 2), (int)PlayerInventory.Item.HardModeItem);
			model.participants.Add(new LeagueMemberDAO { name = names[n], flag = flags[f], difficulty = difficulty });
			flags.RemoveAt(f);
			names.RemoveAt(n);
		}
		Recount();
	}

	public bool IsTournamentCreated()
	{
		return model.participants.Count > 0;
	}

	/// <summary>
	/// The round of the human's next match: 0 quarter finals, 1 semi finals, 2 final or third place
	/// playoff; 3 once round 2 is played.
	/// </summary>
	public int CurrentRound()
	{
		int round = 0;
		while(round < 3 && model.results.Count >= firstMatchOfRound[round + 1])
			round++;
		return round;
	}

	public LeagueMemberDAO humanPlayer()
	{
		return model.participants.Find(m => m.isHuman);
	}

	int HumanIndex()
	{
		return model.participants.FindIndex(m => m.isHuman);
	}

	/// <summary>
	/// Member indices in bracket order; neighbours meet. Round 2 holds the final pair, then the
	/// third place pair. Only the places decided so far.
	/// </summary>
	List<int> Slots(int round)
	{
		var slots = new List<int>();
		if(round == 0)
		{
			for(int i = 0; i < model.participants.Count; i++)
				slots.Add(i);
			return slots;
		}
		List<int> previous = Slots(round - 1);
		int first = firstMatchOfRound[round - 1];
		for(int m = 0; m < previous.Count / 2 && first + m < model.results.Count; m++)
			slots.Add(model.results[first + m]);
		if(round == 2)
		{
			// The loser of a pair is the one that is not its winner.
			for(int m = 0; m < previous.Count / 2 && first + m < model.results.Count; m++)
				slots.Add(previous[2 * m] + previous[2 * m + 1] - model.results[first + m]);
		}
		return slots;
	}

	public LeagueMemberDAO NextOpponent()
	{
		List<int> slots = Slots(CurrentRound());
		int human = HumanIndex();
		for(int i = 0; i < slots.Count; i++)
		{
			if(slots[i] == human)
				return model.participants[slots[i ^ 1]];
		}
		return null;
	}

	/// <summary>
	/// Plays the current round: the human's match counts as a loss until ReportHumanScore reports
	/// it; the other pairs are decided by themselves, the higher difficulty more likely to win.
	/// </summary>
	public void AdvanceToNextRound()
	{
		List<int> slots = Slots(CurrentRound());
		for(int i = 0; i + 1 < slots.Count; i += 2)
		{
			LeagueMemberDAO a = model.participants[slots[i]];
			LeagueMemberDAO b = model.participants[slots[i + 1]];
			if(a.isHuman || b.isHuman)
			{
				model.humanMatch = model.results.Count;
				model.humanMatchPending = true;
				model.results.Add(a.isHuman ? slots[i + 1] : slots[i]);
				continue;
			}
			bool aWins = UnityEngine.Random.Range(0f, a.difficulty + b.difficulty) < a.difficulty;
			model.results.Add(aWins ? slots[i] : slots[i + 1]);
		}
		Recount();
	}

	/// <summary>
	/// The real result of the human's last match replaces its counted loss; only once.
	/// </summary>
	public void ReportHumanScore(int playerPoints, int opponentPoints)
	{
		if(!model.humanMatchPending)
			return;
		if(playerPoints > opponentPoints)
			model.results[model.humanMatch] = HumanIndex();
		model.humanMatchPending = false;
		Recount();
	}

	/// <summary>
	/// Once the human is out (lost its quarter final) or round 2 is played.
	/// </summary>
	public bool isTournamentComplete()
	{
		int round = CurrentRound();
		return round >= 3 || (round >= 1 && humanPlayer().wins == 0);
	}

	/// <summary>
	/// (0, false) all eight; (1, false) the semi finalists known so far; with finalRound, the
	/// round 2 pair whose prevRank is round: 2 the final, 1 the third place playoff. The
	/// completion state does not change the answer.
	/// </summary>
	public List<LeagueMemberDAO> ParticipantsForRound(int round, bool finalRound, bool complete)
	{
		var participants = new List<LeagueMemberDAO>();
		if(finalRound)
		{
			foreach(int i in Slots(2))
			{
				if(model.participants[i].prevRank == round)
					participants.Add(model.participants[i]);
			}
			return participants;
		}
		foreach(int i in Slots(round))
			participants.Add(model.participants[i]);
		return participants;
	}

	public List<LeagueMemberDAO> ParticipantsForRound(int round, bool finalRound)
	{
		return ParticipantsForRound(round, finalRound, false);
	}

	/// <summary>
	/// The medals won in a tournament type over all its tournaments.
	/// </summary>
	public ScoreDAO scoreForTournament(int type)
	{
		while(model.scores.Count <= type)
			model.scores.Add(new ScoreDAO());
		return model.scores[type];
	}

	/// <summary>
	/// 1, 2 or 3 for a medal once complete, otherwise 0.
	/// </summary>
	int HumanPlacing()
	{
		LeagueMemberDAO me = humanPlayer();
		if(!isTournamentComplete() || me.wins < 2)
			return 0;
		// Two wins: prevRank 2 lost the final, prevRank 1 won the third place playoff.
		return me.wins == 3 ? 1 : 4 - me.prevRank;
	}

	void AddMedal(int placing, int count)
	{
		ScoreDAO score = scoreForTournament(model.type);
		if(placing == 1)
			score.gold += count;
		else if(placing == 2)
			score.silver += count;
		else if(placing == 3)
			score.bronze += count;
	}

	/// <summary>
	/// Counts wins and marks the round 2 pairs (prevRank 2 the final, 1 the third place playoff)
	/// from the results, moves this tournament's medal to the current placing, and saves.
	/// </summary>
	void Recount()
	{
		foreach(LeagueMemberDAO member in model.participants)
		{
			member.wins = 0;
			member.prevRank = 0;
		}
		foreach(int winner in model.results)
			model.participants[winner].wins++;
		List<int> round2 = Slots(2);
		for(int i = 0; i < round2.Count; i++)
			model.participants[round2[i]].prevRank = i < 2 ? 2 : 1;

		int placing = HumanPlacing();
		if(placing != model.medal)
		{
			AddMedal(model.medal, -1);
			AddMedal(placing, 1);
			model.medal = placing;
		}
		Save();
	}
}

namespace ProtoModels
{
	/// <summary>
	/// The saved tournament: its type, the 8 members in bracket order, the winner (member index) of
	/// each match played in order (4 quarter finals, 2 semi finals, the final, the third place
	/// playoff), the human's match whose counted loss waits for its real score, the medal this
	/// tournament has counted, and the medals per tournament type.
	/// </summary>
	[ProtoContract]
	public class TournamentDAO
	{
		[ProtoMember(1)] public int type;
		[ProtoMember(2)] public List<LeagueMemberDAO> participants = new List<LeagueMemberDAO>();
		[ProtoMember(3)] public List<int> results = new List<int>();
		[ProtoMember(4)] public int humanMatch;
		[ProtoMember(5)] public bool humanMatchPending;
		[ProtoMember(6)] public int medal;
		[ProtoMember(7)] public List<ScoreDAO> scores = new List<ScoreDAO>();
	}
}
