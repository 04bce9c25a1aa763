/*
 * Describes a group of Idx2 grid references sharing one type and one force value. The references
 * are either passed in directly or generated from a numeric range by the last two constructors.
 * Force is -1 whenever it is not given.
 */
using System.Collections.Generic;

public class Default
{
  public Idx2[] refs;
  public int type;
  public int force;

  public Default(Idx2 refs, int type, int force = -1)
  {
    this.refs = new Idx2[] { refs };
    this.type = type;
    this.force = force;
  }

  public Default(int type, int force, params Idx2[] refs)
  {
    this.type = type;
    this.refs = refs;
    this.force = force;
  }

  public Default(int type, params Idx2[] refs)
  {
    this.type = type;
    this.refs = refs;
    this.force = -1;
  }

  public Default(int sx, int sy, int ex, int ey, int ix, int iy, int type, int force = -1)
  {
    List<Idx2> refs = new List<Idx2>();
    // The x loop is outer, so references are ordered by x first. For example, sx=0, ex=4, ix=2
    // with sy=0, ey=2, iy=1 gives (0,0), (0,1), (2,0), (2,1). End bounds are exclusive.
    for (int i = sx; i < ex; i += ix)
    {
      for (int j = sy; j < ey; j += iy)
      {
        refs.Add(new Idx2(i, j));
      }
    }
    this.refs = refs.ToArray();
    this.type = type;
    this.force = force;
  }

  public Default(int s, int e, int i, int rows, int type, int force = -1)
  {
    List<Idx2> refs = new List<Idx2>();
    for (int j = s; j < e; j += i)
    {
      // Each flat index becomes (j / rows, j % rows). For example, with rows=3, j=7 maps to (2,1).
      refs.Add(new Idx2(j / rows, j % rows));
    }
    this.refs = refs.ToArray();
    this.type = type;
    this.force = force;
  }
}
