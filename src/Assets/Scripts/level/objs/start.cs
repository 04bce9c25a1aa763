/// <summary>
/// Holds the starting types and a force that defaults to -1. The parameterless constructor gives a
/// single type of 0.
/// </summary>
public class Start
{
  public int[] types;
  public int force;

  public Start()
  {
    types = new int[1];
    force = -1;
  }

  public Start(int type, int force = -1)
  {
    types = new int[] { type };
    this.force = force;
  }

  public Start(int[] types, int force = -1)
  {
    this.types = types;
    this.force = force;
  }
}
