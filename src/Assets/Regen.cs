/*
 * Holds the state of one regeneration group: its tiles, its quad sprites, a fade colour starting
 * as transparent white, a delay counter and an added flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Regen {
	
	public Color color;
	
	public byte delay;
	
	public bool added;
	
	public IEnumerable<Tile> tiles;
	public IEnumerable<RegenQuad> quads;
	
	public Regen (IEnumerable<Tile> tiles) {
		delay = 0;
		added = false;
		color = new Color(1f, 1f, 1f, 0f);
		this.tiles = tiles;
	}
}
