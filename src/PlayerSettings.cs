using ProtoModels;

/// <summary>
/// The player's settings and progress, read from settings.bytes on first use of instance and
/// written back by Save(). The rank follows the score through rankScores: rank N is reached at
/// rankScores[N] points; the last entry is the top rank.
/// </summary>
public class PlayerSettings
{
	const string filename = "settings.bytes";
	static readonly int[] rankScores = {0, 500, 1500, 3000, 5000, 8000};

	private static PlayerSettings instance_;

	public static PlayerSettings instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new PlayerSettings();
			}
			return instance_;
		}
	}

	public PlayerSettingsDAO Model { get; private set; }

	PlayerSettings()
	{
		PlayerSettingsDAO model;
		ProtoIO.LoadFromFile<PlayerSettingsDAO>(filename, out model);
		Model = model ?? new PlayerSettingsDAO();
	}

	public void Save()
	{
		ProtoIO.SaveToFile(filename, Model);
	}

	public int Rank()
	{
		int rank = 0;
		while(rank + 1 < rankScores.Length && Model.score >= rankScores[rank + 1])
		{
			rank++;
		}
		return rank;
	}

	public bool isMaxRankReached()
	{
		return Rank() == rankScores.Length - 1;
	}

	/// <summary>
	/// How far the score is from the current rank's threshold to the next one, 0 to 1; 1 at the
	/// top rank.
	/// </summary>
	public float RankProgress()
	{
		if(isMaxRankReached())
		{
			return 1f;
		}
		int rank = Rank();
		return (float)(Model.score - rankScores[rank]) / (rankScores[rank + 1] - rankScores[rank]);
	}
}
