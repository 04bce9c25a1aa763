/// <summary>
/// A mutable pair of ints used as a grid index: Set changes it in place, + builds a new one,
/// equality and hash compare both coordinates, size() gives x*y, and null converts to false.
/// </summary>
public class Idx2
{
  public int x;
  public int y;

  public Idx2(int x, int y)
  {
    this.x = x;
    this.y = y;
  }

  public void Set(int x, int y)
  {
    this.x = x;
    this.y = y;
  }

  public int size()
  {
    return x * y;
  }

  public static Idx2 operator +(Idx2 a, Idx2 b)
  {
    return new Idx2(a.x + b.x, a.y + b.y);
  }

  public override bool Equals(object o)
  {
    Idx2 i = o as Idx2;
    return i != null && i.x == x && i.y == y;
  }

  public override int GetHashCode()
  {
    return x * 397 ^ y;
  }

  public override string ToString()
  {
    return x + "," + y;
  }

  public static implicit operator bool(Idx2 i)
  {
    return i != null;
  }
}
