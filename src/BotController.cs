/*
 * Drives a computer-controlled stickman through game states and a timed hook loop. Game-state
 * events, subscribed in OnAppear and removed in OnDisappear, reset it on None and Win and launch
 * it on Start. Start schedules Hook, which attaches the rope when a hook is in range and then
 * alternates with Drop, each one rescheduled after player.botThink seconds. Die stops that loop,
 * freezes the body and schedules Revive, which puts the bot back at its parent's position and
 * restarts the loop. Timers are named by string, so renaming Hook, Drop or Revive breaks every
 * Invoke and CancelInvoke that names them.
 */
using UnityEngine;

public class BotController : ToggleBehaviour
{
	/// <summary>
	/// Queries the component on every access and keeps the last one found, so when the lookup fails
	/// it returns the cached reference; the four getters below work the same way.
	/// </summary>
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

	Rigidbody2D mThisBody;
	Collider2D mThisCollider;
	StickmanRenderer mRenderer;
	RopeController mRope;
	TrailRenderer mTrail;

	protected override void OnAppear()
	{
		// The body stays static until the Start event, so the bot hangs at its spawn point instead
		// of falling.
		Body2DEffector.ChangeType(ThisBody, BodyType.Static);
		Eventon<GameState>.EventStatic+=OnGameStateControl;
	}

	protected override void OnCyclic() { ClampVelocity(); }

	protected override void OnDisappear() { Eventon<GameState>.EventStatic-=OnGameStateControl; }

	void Init()
	{
		if (Singleton<LevelsManager>.Instance==null) { return; }
		LevelsManager level = Singleton<LevelsManager>.Instance;
		// Gravity is set from the level scale first, then set again from player.gravity when the
		// renderer and players manager exist.
		Body2DEffector.ChangeGravity(ThisBody, level.levelScale);
		if (Renderer==null||Singleton<PlayersManager>.Instance==null||ThisBody==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Body2DEffector.ChangeGravity(ThisBody, player.gravity);
		// Random.Range with ints excludes the upper bound, so with three bases the index is 0, 1
		// or 2.
		int index = Random.Range(0, player.bases.Length);
		Renderer.Init(index);
	}

	void Ready()
	{
		// All three timers are cancelled first so that no pending Hook, Drop or Revive fires after
		// the reset and undoes it.
		CancelInvoke("Hook");
		CancelInvoke("Drop");
		CancelInvoke("Revive");
		Renderer.OnChange(SpriteState.None);
		Body2DEffector.ChangeType(ThisBody, BodyType.Static);
		transform.position = transform.parent.position;
		transform.rotation = Quaternion.identity;
		ThisCollider.enabled = true;
		Trail.enabled = false;
	}

	void ClampVelocity()
	{
		if (Singleton<PlayersManager>.Instance==null||ThisBody==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Body2DEffector.ClampVelocity(ThisBody, player.maxVelocity);
	}

	void Revive()
	{
		CancelInvoke("Revive");
		if (Renderer==null||ThisCollider==null) { return; }
		transform.position = transform.parent.position;
		transform.rotation = Quaternion.identity;
		Renderer.OnChange(SpriteState.Reborn);
		Body2DEffector.ChangeType(ThisBody, BodyType.Dynamic);
		ThisCollider.enabled = true;
		// Scheduling is skipped when a Hook or Drop is already pending, so a Restart during play
		// does not start a second loop alongside the first.
		if (IsInvoking("Hook")||IsInvoking("Drop")||Singleton<PlayersManager>.Instance==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Invoke("Hook", player.botThink);
	}

	void Drop()
	{
		CancelInvoke("Drop");
		if (Singleton<PlayersManager>.Instance==null||Rope==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Rope.Drop();
		// After letting go, the bot waits botThink seconds before trying again; with botThink 0.5
		// it hooks, drops 0.5 s later and retries 0.5 s after that.
		Invoke("Hook", player.botThink);
	}

	void Hook()
	{
		CancelInvoke("Hook");
		if (Singleton<PlayersManager>.Instance==null||Rope==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		Rope.Hooking();
		// If the nearest hook was out of range the rope stays unconnected and Hook reschedules
		// itself, so the bot keeps polling every botThink seconds until a hook comes within reach.
		if (Rope.IsConnected()) { Invoke("Drop", player.botThink); }
		else { Invoke("Hook", player.botThink); }
	}

	void OnGameStateControl(GameState eventparam)
	{
		if (Renderer==null||ThisBody==null||ThisCollider==null||Trail==null) { return; }
		switch (eventparam) {
			case GameState.None:
				Ready();
				break;
			case GameState.Start:
				Init();
				Renderer.OnChange(SpriteState.Drop);
				Body2DEffector.ChangeType(ThisBody, BodyType.Dynamic);
				// Without a players manager the bot still falls, but it never hooks and its trail
				// stays off.
				if (Singleton<PlayersManager>.Instance==null) { return; }
				PlayersManager player = Singleton<PlayersManager>.Instance;
				Invoke("Hook", player.botThink);
				Trail.enabled = true;
				break;
			case GameState.Win:
				Ready();
				break;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		// Any contact switches to the rolling sprite unless the bot is swinging on the rope.
		if (Renderer==null||Renderer.GetState().Equals(SpriteState.Swing)) { return; }
		Renderer.OnChange(SpriteState.Rolling);
	}

	public void Die()
	{
		if (Renderer==null||ThisBody==null||ThisCollider==null||Trail==null||Rope==null) { return; }
		CancelInvoke("Hook");
		CancelInvoke("Drop");
		Body2DEffector.ChangeType(ThisBody, BodyType.Static);
		ThisCollider.enabled = false;
		Trail.enabled = false;
		Rope.Drop();
		Renderer.OnChange(SpriteState.Die);
		if (Singleton<PlayersManager>.Instance==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		// Revive waits the same botThink delay used for hooking; the death effect below plays only
		// when the pool and level manager exist.
		Invoke("Revive", player.botThink);
		if (ObjectPool.Instance==null||Singleton<LevelsManager>.Instance==null) { return; }
		ObjectPool pool = ObjectPool.Instance;
		LevelsManager level = Singleton<LevelsManager>.Instance;
		pool.Use(ObjectKind.FxDie, transform, level.levelScale);
	}

	public void Restart() { Revive(); }
}
