/// <summary>
/// Pairs a type with a count, storing both exactly as given.
/// </summary>
public class Odd
{
  public int type;
  public int count;

  public Odd(int type, int count)
  {
    this.type = type;
    this.count = count;
  }
}
