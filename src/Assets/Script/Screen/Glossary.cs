using UnityEngine;

public class Glossary : Main{

	public Texture2D[] textBack;
	public Texture2D boomy, explosion;

	/// <summary>
	/// Indexed by monster value / 2, so two monsters share a group, e.g. 9 / 2 = 4 is PartyBoomy;
	/// odd and even values pick opposite halves of the title texture.
	/// </summary>
	string[] groupTitleNames = new string[5]{"FuzzyChainy", "JammyWheezy", "NastyChilly", "SpookyDizzy", "PartyBoomy"};
	Texture2D[] groupTitles;

	Color32 [] colors = new Color32[]{new Color32(237, 214, 30, 255), new Color32(245, 165, 11, 255), new Color32(255, 121, 0, 255), new Color32(186,39,39, 255), new Color32(106,12,12, 255)};//Displayed boomy colors

	Tile selected, last;

	float textPercent, falloff;//The animation percent of the opening and switching text

	protected override void Start () {
		
		timed = false;//Time is not part of the glossary's functionality

		groupTitles = new Texture2D[5];//Array of the group names

		//Makes sure the game is registered as glossary
		Level.game = 3;
		current = Level.Current();
		size = current.size;

		//Tweening on the description text
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", tweenSpeed,
			"onupdate", "SetTextPercent", "easetype", iTween.EaseType.easeOutBounce));

		base.Start ();
	}

	//To access in iTween
	void SetTextPercent(float newVal){
		textPercent = newVal;
	}

	//Also for iTween
	void SetFalloffText(float newVal){
		falloff = newVal;
	}

	protected override void Update () {
		
		base.Update ();

		//Back home
		if(Input.GetKeyDown(KeyCode.Escape))	LoadScene("Home");

		//When a monster is clicked
		if(Input.GetMouseButtonDown(0)){

			//X and Y reference to the isles grid, where 0, 0 is the first isle
			int x = Mathf.FloorToInt((Input.mousePosition.x - left) / Tile.size);
			// FloorToInt keeps clicks left of or below the grid negative, e.g. -5 px with a tile
			// size of 100 gives -1, which the bounds check rejects.
			int y = Mathf.FloorToInt((Input.mousePosition.y - bottom) / Tile.size);

			//If their is an isle at this point
			if(x < size.x && y < size.y && x >= 0 && y >= 0 && isles != null && isles[x, y]){

				//Get the tile from the level script
				Tile t = UGetTileFromRef(ref x, ref y);

				//If the tile has a sprite, ie a monster
				if(t.sprite){

					Play.Monster(t);//For the monstar sound

					//If their is already a monster selected
					if(selected && iTween.Count() > 0){
						// iTween.Stop() with no arguments halts every tween, including the text
						// ones, so the previous monster's rotation is reset by hand to avoid
						// leaving it tilted mid-shake.
						iTween.Stop();
						selected.getTransform().rotation = Quaternion.identity;
					}

					//If their is a monster selected, set the last monster to this
					if(selected) last = selected;
					//Set the selected monster to this monster
					selected = t;

					//If their is no group title, load one dependant on this monster
					if(!groupTitles[(int)t / 2])	groupTitles[(int)t / 2] = Resources.Load("Title/" + groupTitleNames[(int)t / 2]) as Texture2D;

					//Start the description text opening
					textPercent = 0f;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", 0.075f,
						"onupdate", "SetTextPercent", "easetype", iTween.EaseType.easeOutBounce));

					//Start the last description text falling off
					falloff = 0f;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f,
						"onupdate", "SetFalloffText", "easetype", iTween.EaseType.easeInQuart));

					//And then the monster shaking!
					iTween.ShakeRotation(t.getGameObject(), iTween.Hash("z", Random.Range(10f, 20f), "easetype", iTween.EaseType.spring, "time", tweenSpeed));
				}
			}
		}
	}

	void OnGUI(){

		//Description boxes are only drawn on repaint
		if(Event.current.type == EventType.Repaint){

			//So this is how I get two separate textboxes (good because of the fade effect)
			int i = 0;
			while(i < 2){

				//The size of the description background
				float siz = (portrait ? Screen.width : Screen.height) * 0.6f;

				//This is the side of background box
				float b = siz / 3f;

				//I need this for temporariness
				Tile m = (i == 0 ? selected : last);

				// Box 0 slides down from -0.6 screen height to 0 as textPercent goes 0 to 1 (0.5
				// gives -0.3 * Screen.height); box 1 drops by falloff * Screen.height.
				GUI.BeginGroup(new Rect(0f, i == 0 ? -Screen.height * 0.6f + Screen.height * 0.6f * textPercent : Screen.height * falloff, Screen.width, Screen.height));

					//The main bg container's elevation from the bottom of the screen
					float h = bottom - Tile.size / (portrait ? 1.6f : 1.9f);

					//Mainbg box (0.5)
					float c = portrait ? Screen.width : Screen.height;
					Rect r = new Rect(portrait ? 0f : (Screen.width - c) / 2, h + b / 2f + b, c, c / 3f);

					//Draws description stuff
					if(i == 0 || selected){

						//Container for symbols bg
						int barSize = Mathf.RoundToInt(r.width / 3f);
						Rect boxny = new Rect(Mathf.Round(r.x), Mathf.Round(r.y), barSize, barSize * 0.8f);

						// The group clips its contents, so 2.975 bars and 0.9 height trim the
						// edges of the backgrounds.
						GUI.BeginGroup(new Rect(boxny.x, boxny.y, boxny.width * 2.975f, boxny.height * 0.9f));
						// Rects inside a group are relative to it.
						boxny.y = boxny.x = 0f;
						for(int k = 0; k < 3; k++){
							GUI.DrawTexture(boxny, textBack[k]);
							boxny.x += barSize;
						}
						GUI.EndGroup();

						//Description text above these symbol
						r.y -= r.height / 6f;
						// On the first tap last is still null, so box 1 shows the prompt text
						// falling away.
						GUI.Label(new Rect(r.x + r.width * 0.05f, r.y, r.width * 0.9f, r.height), m ? TYPE.descriptions[(int)m] : "Tap a monster to find out more", Fonts.desStyCen);

						//Extra if the monster is PartyBoomy white (10)
						if(m && (int)m == 9){

							r.x += portrait ? 0f : r.width / 5f;
							r.y += r.height / 1.6f;
							r.height *= 0.85f;

							//Resize the group now because I need the size of one of the boomies
							boxny = new Rect(Mathf.Round(r.x), Mathf.Round(r.y), Mathf.Round(r.width / 3f * 0.85f), Mathf.Round(r.width / 3f * 0.85f));

							GUI.BeginGroup(new Rect(boxny.x, boxny.y, boxny.width * 3f, boxny.height * 0.9f));
							boxny.y = boxny.x = 0f;
							for(int k = 0; k < 3; k++){
								GUI.DrawTexture(boxny, textBack[k]);
								boxny.x += boxny.width;
							}
							GUI.EndGroup();

							//And lastly draw the example party boomies
							r.x += r.width / 24f;
							r.y -= r.height / 8f;
							r.width /= 8f;
							// Five tinted boomies at an eighth of the width each, then the
							// explosion in the sixth slot.
							for(int k = 0; k < 5; k++){
								GUI.color = colors[k];
								GUI.Box(r, boomy, center_st);
								r.x += r.width;
							}
							GUI.color = Color.white;
							GUI.Box(r, explosion, center_st);
						}
					}

					//Now draw the textured title, above the RR
					if(m) GUI.DrawTextureWithTexCoords(new Rect((Screen.width - b * 0.8f) / 2f, h + b / 2f, b * 0.85f, b * 0.425f), groupTitles[((int)m / 2)], new Rect(0f, ((int)m % 2 == 1) ? 0f : 0.5f, 1f, 0.5f));

				GUI.EndGroup();

				i++;
			}
		}

		//Home button
		if(Application.isLoadingLevel) GUI.color = Color.gray;//Gray out
		// A tenth of the screen height in portrait, of the width otherwise.
		float l = (portrait ? Screen.height : Screen.width) / 10f;
		if(GUI.Button(new Rect(Screen.width - l * 1.1f, Screen.height - l, l, l), Image.home, center_st)) Load.Scene("Home");
	}
}
