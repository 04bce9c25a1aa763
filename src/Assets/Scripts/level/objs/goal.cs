/// <summary>
/// Stores a goal's mode and count, and uses MODE_T to look up its type and flags. Details is forced
/// true whenever longbar is false.
/// </summary>
public class Goal
{
  public bool reach;
  public bool longbar;
  public bool details;

  public int mode;
  public int count;
  public int type;

  public Goal(int mode, int count)
  {
    this.mode = mode;
    this.count = count;

    type = MODE_T.Get(mode);

    reach = MODE_T.CheckIfReachable(mode);
    longbar = MODE_T.CheckIfLongbar(mode);
    details = !longbar || MODE_T.CheckIfDetails(mode);
  }
}
