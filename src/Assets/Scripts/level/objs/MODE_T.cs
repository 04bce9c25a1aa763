// What a goal's mode asks for: how its score compares with the goal's count
// (0 ==, 1 >=, 2 <=, 3 == 0, 4 >), whether it is judged once at the win ("Reach Goal ..."),
// and how the end screen shows it.
public static class MODE_T
{
  static readonly int[] comparisons = new int[]
  {
    1, 1, 1, 1, 2, 2, 1, 1, 2, 3, 3, 4, 2, 2, 2, 1, 1,
    2, 1, 1, 1, 1, 1, 2, 2, 1, 1, 1, 3, 3, 2, 2, 2
  };

  public static int Get(int mode)
  {
    return comparisons[mode];
  }

  public static bool CheckIfReachable(int mode)
  {
    return (mode >= 8 && mode <= 11) || mode == 17 || mode == 24 || (mode >= 28 && mode <= 32);
  }

  // Goals that count up to their number get a progress bar; the others a long bar.
  public static bool CheckIfLongbar(int mode)
  {
    return Get(mode) != 1;
  }

  // A long bar shows the number only where it is a limit or a threshold, not a "none at all".
  public static bool CheckIfDetails(int mode)
  {
    return Get(mode) == 2 || Get(mode) == 4;
  }
}
