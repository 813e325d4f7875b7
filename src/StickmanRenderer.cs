/*
 * Shows a stickman's sprites for its current state and turns it to face the way it swings. Init
 * copies one sprite set from the players manager's bases by index and registers the body with the
 * level. OnChange records the state and swaps the sprite. On each cycle while swinging, Swinging
 * picks the swing or holding sprite from the horizontal velocity and flips the sprite to face it.
 */
using UnityEngine;

public class StickmanRenderer : ToggleBehaviour
{
	Rigidbody2D ThisBody {
		get {
			if (gameObject.GetComponent<Rigidbody2D>()) {
				mThisBody = gameObject.GetComponent<Rigidbody2D>();
			}
			return mThisBody;
		}
	}

	SpriteRenderer Renderer {
		get {
			if (gameObject.GetComponent<SpriteRenderer>()) {
				mRenderer = gameObject.GetComponent<SpriteRenderer>();
			}
			return mRenderer;
		}
	}

	Rigidbody2D mThisBody;
	SpriteRenderer mRenderer;
	Sprite sprRolling;
	Sprite sprDrop;
	Sprite sprSwing;
	Sprite[] sprSwings;
	Sprite sprHolding;
	Sprite sprWin;
	Vector3 scale;
	int index;
	bool isRight;
	SpriteState state;

	protected override void OnAppear()
	{
		// Keeps the starting scale so that Reborn can undo any flips.
		scale = transform.localScale;
		isRight = true;
	}

	protected override void OnCyclic() { Swinging(); }

	protected override void OnDisappear() { }

	void Flip()
	{
		isRight = !isRight;
		Vector3 flipped = transform.localScale;
		// Negating x mirrors the sprite; a scale of (1, 1, 1) becomes (-1, 1, 1).
		flipped.x *= -1;
		transform.localScale = flipped;
	}

	void Swinging()
	{
		if (ThisBody==null||Renderer==null||!state.Equals(SpriteState.Swing)) { return; }
		// A body with no horizontal motion shows the holding pose, and any horizontal motion shows
		// the swing pose.
		if (System.Math.Abs(ThisBody.velocity.x)>0.0f || Mathf.Abs(ThisBody.velocity.x)<0.0f) { Renderer.sprite = sprSwing; }
		else { Renderer.sprite = sprHolding; }
		if (ThisBody.velocity.x>0.0f && !isRight) { Flip(); }
		if (ThisBody.velocity.x<0.0f && isRight) { Flip(); }
	}

	public void Init(int value)
	{
		index = value;
		// The index is stored even when setup stops here, so a later Render state retries with it.
		if (Renderer==null||Singleton<PlayersManager>.Instance==null||Singleton<PlayersManager>.Instance.bases.Length==0||value>=Singleton<PlayersManager>.Instance.bases.Length||Singleton<LevelController>.Instance==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		LevelController level = Singleton<LevelController>.Instance;
		sprRolling = player.bases[value].sprRolling;
		sprDrop = player.bases[value].sprDrop;
		sprSwings = new Sprite[player.bases[value].sprSwings.Length];
		for (int i=0; i<player.bases[value].sprSwings.Length; i++) {
			sprSwings[i] = player.bases[value].sprSwings[i];
		}
		sprHolding = player.bases[value].sprHolding;
		sprWin = player.bases[value].sprWin;
		if (ThisBody==null) { return; }
		// Each successful Init, including one reached through the Render state, passes the body to
		// AddBody again.
		level.AddBody(ThisBody);
	}

	public void OnChange(SpriteState changeState)
	{
		if (Renderer==null) { return; }
		state = changeState;
		switch (changeState) {
			case SpriteState.None: Renderer.sprite = null; break;
			case SpriteState.Render: Init(index); break;
			case SpriteState.Rolling: Renderer.sprite = sprRolling; break;
			case SpriteState.Drop: Renderer.sprite = sprDrop; break;
			case SpriteState.Swing:
			// Picks one swing sprite at random for each swing, since int Random.Range excludes the
			// upper bound; Swinging shows it on the next cycle.
			sprSwing = sprSwings[Random.Range(0, sprSwings.Length)];
			break;
			case SpriteState.Win: Renderer.sprite = sprWin; break;
			case SpriteState.Die: Renderer.sprite = null; break;
			case SpriteState.Reborn: Renderer.sprite = sprDrop; transform.localScale = scale; isRight = true; break;
		}
	}

	public SpriteState GetState() { return state; }
}
