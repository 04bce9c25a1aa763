// What is left to do for a level's main goal, by its mode: {0} how many, {1} the plural "s".
public static class MODE
{
	public static readonly string[] descriptions = new string[]
	{
		"Make {0} more Smile{1}",
		"Defuse {0} more Boomy{1}",
		"Unlock {0} more Chainy{1}",
		"Make {0} more Smile{1} in Party mode",
		"Clear {0} more Wheezy{1}",
		"Clear {0} more Tile{1}",
		"Make {0} more Smile{1}"
	};
}
