/*
 * Controls the user's stickman: game-state events reset, launch, kill, celebrate or revive it, and
 * PlayerMove events hook or drop the rope. Each cyclic update highlights the nearest hook in
 * reach, caps the body's velocity and applies any dash direction set through SetDashDirection.
 * Unlike the bot, it takes its sprite set from the equipped index, and it is revived by a
 * GameState.Revive event after player.reviveDelay rather than automatically on death. The
 * component getters query the object on each access and keep the last component found.
 */
using System.Linq;
using UnityEngine;

public class PlayerController : ToggleBehaviour
{
	Rigidbody2D ThisBody {
		get {
			if (gameObject.GetComponent<Rigidbody2D>()) {
				mThisBody = gameObject.GetComponent<Rigidbody2D>();
			}
			return mThisBody;
		}
	}

	Collider2D ThisCollider {
		get {
			if (gameObject.GetComponent<Collider2D>()) {
				mThisCollider = gameObject.GetComponent<Collider2D>();
			}
			return mThisCollider;
		}
	}

	StickmanRenderer Renderer {
		get {
			if (gameObject.GetComponent<StickmanRenderer>()) {
				mRenderer = gameObject.GetComponent<StickmanRenderer>();
			}
			return mRenderer;
		}
	}

	RopeController Rope {
		get {
			if (gameObject.GetComponent<RopeController>()) {
				mRope = gameObject.GetComponent<RopeController>();
			}
			return mRope;
		}
	}

	TrailRenderer Trail {
		get {
			if (gameObject.GetComponent<TrailRenderer>()) {
				mTrail = gameObject.GetComponent<TrailRenderer>();
			}
			return mTrail;
		}
	}

	/// <summary>
	/// Static accessor over Singleton&lt;PlayerController&gt;, so other code can reach the player
	/// without holding a reference.
	/// </summary>
	public static PlayerController Instance {
		get { return Singleton<PlayerController>.Instance; }
	}

	Rigidbody2D mThisBody;
	Collider2D mThisCollider;
	StickmanRenderer mRenderer;
	RopeController mRope;
	TrailRenderer mTrail;
	Vector2 dashDirection;

	protected override void OnAppear()
	{
		Body2DEffector.ChangeType(ThisBody, BodyType.Static);
		Eventon<GameState>.EventStatic+=OnGameStateControl;
		Eventon<PlayerMove>.EventStatic+=OnMove;
	}

	/// <summary>
	/// The order is hook highlight, then velocity clamp, then dash; the dash moves the transform
	/// directly, so the clamp does not limit it.
	/// </summary>
	protected override void OnCyclic()
	{
		FindHook();
		ClampVelocity();
		Dash();
	}

	protected override void OnDisappear()
	{
		Eventon<GameState>.EventStatic-=OnGameStateControl;
		Eventon<PlayerMove>.EventStatic-=OnMove;
	}

	void Init()
	{
		if (Singleton<LevelsManager>.Instance==null) { return; }
		LevelsManager level = Singleton<LevelsManager>.Instance;
		Body2DEffector.ChangeGravity(ThisBody, level.levelScale);
		if (Renderer==null||Singleton<PlayersManager>.Instance==null||ThisBody==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Body2DEffector.ChangeGravity(ThisBody, player.gravity);
		// Takes the equipped index from the players manager instead of a random one, so the player
		// appears with the selected look.
		int index = player.GetEquiptingIndex();
		Renderer.Init(index);
	}

	void FindHook()
	{
		if (Singleton<LevelController>.Instance==null||Singleton<PlayersManager>.Instance==null) { return; }
		LevelController level = Singleton<LevelController>.Instance;
		PlayersManager player = Singleton<PlayersManager>.Instance;
		var distance = new System.Collections.Generic.List<float>();
		// Hooks are compared by straight-line distance that includes z, since Vector3.Distance is
		// used.
		for (int i=0; i<level.GetHooks().Count; i++) {
			float length = Vector3.Distance(transform.position, level.GetHooks()[i].transform.position);
			distance.Add(length);
		}
		if (distance.Count<=0) { return; }
		float nearest = distance.Min();
		for (int i=0; i<distance.Count; i++) {
			// Every hook tied at the minimum distance lights up when it is within hookRange;
			// distances [3, 1, 5] with hookRange 2 light only the second hook, and with hookRange
			// 0.5 none light.
			if(distance[i]<=nearest){
				if(distance[i]<=player.hookRange){
					level.GetHooks()[i].PlayAnimSwing(true);
				} else {
					level.GetHooks()[i].PlayAnimSwing(false);
				}
			} else {
				level.GetHooks()[i].PlayAnimSwing(false);
			}
		}
	}

	void ClampVelocity()
	{
		if (Singleton<PlayersManager>.Instance==null||ThisBody==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Body2DEffector.ClampVelocity(ThisBody, player.maxVelocity);
	}

	void Dash()
	{
		if (dashDirection==Vector2.zero||Singleton<PlayersManager>.Instance==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		// MoveTowards caps each step at dashSpeed: with dashDirection (1, 0) and dashSpeed 0.2 the
		// player moves 0.2 units right per cycle, and a direction shorter than dashSpeed is moved
		// in full. This repeats until the direction is zeroed on GameState.None.
		transform.position = Vector3.MoveTowards(transform.position, transform.position+new Vector3(dashDirection.x, dashDirection.y), player.dashSpeed);
	}

	void Revive()
	{
		CancelInvoke("Revive");
		// There are no component checks here; it is only scheduled from the Revive event branch,
		// after that handler's own checks passed.
		Renderer.OnChange(SpriteState.Reborn);
		Body2DEffector.ChangeType(ThisBody, BodyType.Dynamic);
		ThisCollider.enabled = true;
	}

	void OnGameStateControl(GameState eventparam)
	{
		if (Renderer==null||ThisBody==null||ThisCollider==null||Rope==null||Trail==null) { return; }
		switch (eventparam) {
			case GameState.None:
				Renderer.OnChange(SpriteState.None);
				Body2DEffector.ChangeType(ThisBody, BodyType.Static);
				transform.position = transform.parent.position;
				transform.rotation = Quaternion.identity;
				ThisCollider.enabled = true;
				Trail.enabled = false;
				// Clears any dash so that a reset player does not keep drifting away from its
				// spawn point.
				dashDirection = Vector2.zero;
				break;
			case GameState.Start:
				Init();
				Renderer.OnChange(SpriteState.Drop);
				Body2DEffector.ChangeType(ThisBody, BodyType.Dynamic);
				Trail.enabled = true;
				break;
			case GameState.Pause:
				// Pause is handled as a death, so pausing freezes the body and hides the sprite.
				Die();
				break;
			case GameState.Win:
				Renderer.OnChange(SpriteState.Win);
				// Clear forgets the joint without calling Disconnect on the hook.
				Rope.Clear();
				Body2DEffector.ChangeType(ThisBody, BodyType.Static);
				transform.rotation = Quaternion.identity;
				if (ObjectPool.Instance==null||Singleton<LevelsManager>.Instance==null) { return; }
				ObjectPool pool = ObjectPool.Instance;
				LevelsManager level = Singleton<LevelsManager>.Instance;
				pool.Use(ObjectKind.FxWin, transform, level.levelScale);
				break;
			case GameState.Revive:
				// The player is repositioned at once while still static and hidden; physics and
				// collision return only when Revive runs after reviveDelay.
				transform.position = transform.parent.position;
				transform.rotation = Quaternion.identity;
				if (Singleton<PlayersManager>.Instance==null) { return; }
				PlayersManager player = Singleton<PlayersManager>.Instance;
				Invoke("Revive", player.reviveDelay);
				break;
		}
	}

	void OnMove(PlayerMove eventparam)
	{
		switch(eventparam){
			case PlayerMove.None:
				if (Rope==null) { return; }
				Rope.Drop();
				break;
			case PlayerMove.Hook:
				if (Rope==null) { return; }
				Rope.Hooking();
				break;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (Renderer==null||Renderer.GetState().Equals(SpriteState.Swing)) { return; }
		Renderer.OnChange(SpriteState.Rolling);
	}

	public void Die()
	{
		if (Renderer==null||ThisBody==null||ThisCollider==null||Trail==null||Rope==null) { return; }
		Body2DEffector.ChangeType(ThisBody, BodyType.Static);
		ThisCollider.enabled = false;
		Trail.enabled = false;
		// Releases the hook the rope last targeted, so the body is not held by it after death.
		Rope.Drop();
		Renderer.OnChange(SpriteState.Die);
		if (ObjectPool.Instance==null||Singleton<LevelsManager>.Instance==null) { return; }
		ObjectPool pool = ObjectPool.Instance;
		LevelsManager level = Singleton<LevelsManager>.Instance;
		pool.Use(ObjectKind.FxDie, transform, level.levelScale);
		// Reached only when the pool and level manager exist, so the death sound is skipped
		// whenever the effect is.
		if (AudiosManager.Instance==null||Singleton<SoundsManager>.Instance==null) { return; }
		AudiosManager audios = AudiosManager.Instance;
		SoundsManager sounds = Singleton<SoundsManager>.Instance;
		audios.Play(AudioKind.Effect, sounds.sfxDie, false);
	}

	public void SetDashDirection(Vector2 direction) { dashDirection = direction; }
}
