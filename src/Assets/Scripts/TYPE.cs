/// <summary>
/// Names and descriptions of the ten monster types, indexed by type number. Both arrays must keep
/// the same order and length, because TMonster checks only names.Length before reading
/// descriptions. ENUM names four of them: Wheezy 3, Nasty 4, Spooky 6 and Boomy 9.
/// </summary>
public static class TYPE
{
	public enum ENUM { INFECT = 3, PLAGUE = 4, DEATH = 6, BOMB = 9 }

	public static readonly string[] names = new string[]
	{
		"Fuzzy", "Chainy", "Jammy", "Wheezy", "Nasty", "Chilly", "Spooky", "Dizzy", "Party", "Boomy"
	};

	public static readonly string[] descriptions = new string[]
	{
		"Fuzzy is happy to be here.\nLine up his eyes and mouth to make Smiles!",
		"Chainy is stuck.\nHe can't move or rotate until a Smile unlocks him.",
		"Jammy is so jammed he can't rotate.\nExcept in a Party!",
		"Wheezy spreads sickness to his neighbours.\nA Smile cures him.",
		"Nasty spreads after every move, even diagonally, and ruins Smiles.\nOnly a Boomy can clear him.",
		"Make a Smile with Chilly to freeze time, Boomys and sickness.",
		"Spooky hates Smiling.\nMatch him and your time is cut in half!",
		"Dizzy spins by himself while you hold him.",
		"Match Party to send a star to the Party meter.\nShake to start a Party!",
		"Boomy counts down with every move.\nMatch him before he explodes!"
	};
}
