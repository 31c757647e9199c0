using System;
using ProtoModels;

/// <summary>
/// What the player owns: bought in-app products and tournaments, read from inventory.bytes on
/// first use of instance and saved on every purchase. Coins are kept by PlayerSettings.
/// </summary>
public class PlayerInventory
{
	/// <summary>
	/// Difficulties; the numbers are the difficulty stars league and tournament members carry.
	/// </summary>
	public enum Item
	{
		EasyModeItem = 1,
		MediumModeItem = 2,
		HardModeItem = 3,
	}

	const string filename = "inventory.bytes";
	// Indexed by TournamentController.Tournaments number.
	static readonly int[] tournamentPrices = {5, 10, 15};
	static readonly string[] tournamentNames = {"Bronze Cup", "Silver Cup", "Gold Cup"};

	private static PlayerInventory instance_;

	public static PlayerInventory instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new PlayerInventory();
			}
			return instance_;
		}
	}

	PlayerInventoryDAO model;

	PlayerInventory()
	{
		ProtoIO.LoadFromFile<PlayerInventoryDAO>(filename, out model);
		if(model == null)
		{
			model = new PlayerInventoryDAO();
		}
	}

	void Save()
	{
		ProtoIO.SaveToFile(filename, model);
	}

	public bool isInAppOwned(string productId)
	{
		return model.inApps.Contains(productId);
	}

	public void buyInApp(string productId)
	{
		if(!model.inApps.Contains(productId))
		{
			model.inApps.Add(productId);
		}
		Save();
	}

	public bool isTournamentOwned(int tournamentType)
	{
		return model.tournaments.Contains(tournamentType);
	}

	/// <summary>
	/// Grants the tournament; the caller takes the coins.
	/// </summary>
	public void buyTournament(int tournamentType)
	{
		if(!model.tournaments.Contains(tournamentType))
		{
			model.tournaments.Add(tournamentType);
		}
		Save();
	}

	public int priceForTournament(int tournamentType)
	{
		return tournamentPrices[tournamentType];
	}

	public string tournamentName(int tournamentType)
	{
		return tournamentNames[tournamentType];
	}

	/// <summary>
	/// True while some tournament is not owned and the player's coins cover its price.
	/// </summary>
	public bool canPlayerBuyTournament()
	{
		int coins = PlayerSettings.instance.Model.coins;
		foreach(TournamentController.Tournaments tournament in Enum.GetValues(typeof(TournamentController.Tournaments)))
		{
			int tournamentType = (int)tournament;
			if(!isTournamentOwned(tournamentType) && priceForTournament(tournamentType) <= coins)
			{
				return true;
			}
		}
		return false;
	}
}
