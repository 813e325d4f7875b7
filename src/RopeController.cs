/*
 * Attaches its object to the nearest level hook, pulls it in and draws the rope. Hooking picks the
 * nearest hook, connects only within hookRange, boosts the velocity and starts a short pull toward
 * the hook. On each cycle RenderLine draws from the body to the joint and Cling advances the pull.
 * Drop disconnects the stored hook index and restores gravity, while Clear, also triggered by a
 * GameState.None event, only forgets the joint.
 */
using System.Linq;
using UnityEngine;

public class RopeController : ToggleBehaviour
{
	Rigidbody2D ThisBody {
		get {
			if (gameObject.GetComponent<Rigidbody2D>()) {
				mThisBody = gameObject.GetComponent<Rigidbody2D>();
			}
			return mThisBody;
		}
	}

	StickmanRenderer Render {
		get {
			if (gameObject.GetComponent<StickmanRenderer>()) {
				mRender = gameObject.GetComponent<StickmanRenderer>();
			}
			return mRender;
		}
	}

	LineRenderer Line {
		get {
			if (gameObject.GetComponent<LineRenderer>()) {
				mLine = gameObject.GetComponent<LineRenderer>();
			}
			return mLine;
		}
	}

	Rigidbody2D mThisBody;
	StickmanRenderer mRender;
	LineRenderer mLine;

	/// <summary>
	/// Transform of the attached hook; null means not connected and collapses the drawn line.
	/// </summary>
	Transform joint;
	float clingDistance;
	/// <summary>
	/// Index into the level's hook list, kept after a drop; Drop disconnects this index, which is 0
	/// until FindHook first runs.
	/// </summary>
	int hook;
	bool isCling;

	protected override void OnAppear()
	{
		Eventon<GameState>.EventStatic+=OnGameStateControl;
	}

	protected override void OnCyclic()
	{
		RenderLine();
		Cling();
	}

	protected override void OnDisappear() { Eventon<GameState>.EventStatic-=OnGameStateControl; }

	void OnGameStateControl(GameState param)
	{
		switch(param){
			case GameState.None: Clear(); break;
		}
	}

	void FindHook()
	{
		if (Singleton<LevelController>.Instance==null) { return; }
		LevelController level = Singleton<LevelController>.Instance;
		var distance = new System.Collections.Generic.List<float>();
		for (int i=0; i<level.GetHooks().Count; i++) {
			float length = Vector3.Distance(transform.position, level.GetHooks()[i].transform.position);
			distance.Add(length);
		}
		if (distance.Count<=0) { return; }
		float nearest = distance.Min();
		for (int i=0; i<distance.Count; i++) {
			// The loop keeps the last index that matches the minimum, so distances [2, 1, 1] set
			// hook to 2.
			if(distance[i]<=nearest){
				hook = i;
			}
		}
	}

	void RenderLine()
	{
		if (Line==null) { return; }
		if (joint!=null) {
			Line.SetPosition(0, transform.position);
			Line.SetPosition(1, joint.position);
		} else {
			Line.SetPosition(0, transform.position);
			// Putting both ends at the body makes the line zero-length, which hides the rope while
			// nothing is attached.
			Line.SetPosition(1, transform.position);
		}
	}

	void Cling()
	{
		if (!isCling||joint==null||Singleton<PlayersManager>.Instance==null) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		// The pull moves at most clingSpeed per cycle until clingDistance reaches clingRange; with
		// clingSpeed 0.1 and clingRange 1 that takes about ten cycles, after which isCling ends
		// and the counter resets.
		if (clingDistance<player.clingRange) {
			clingDistance += player.clingSpeed;
			transform.position = Vector3.MoveTowards(transform.position, joint.position, player.clingSpeed);
		} else {
			isCling = false;
			clingDistance = 0.0f;
		}
	}

	public void Hooking()
	{
		if (ThisBody==null||Singleton<PlayersManager>.Instance==null||Singleton<LevelController>.Instance==null||Singleton<LevelController>.Instance.GetHooks().Count==0) { return; }
		FindHook();
		PlayersManager player = Singleton<PlayersManager>.Instance;
		LevelController level = Singleton<LevelController>.Instance;
		// An out-of-range nearest hook leaves the rope untouched, so IsConnected stays false.
		if (Vector3.Distance(transform.position, level.GetHooks()[hook].transform.position)>player.hookRange) { return; }
		level.GetHooks()[hook].Connect(ThisBody);
		// With hookVelocityBonus 1.5, a velocity of (4, 2) becomes (6, 3) at the moment of
		// hooking.
		ThisBody.velocity *= player.hookVelocityBonus;
		joint = level.GetHooks()[hook].transform;
		isCling = true;
		if (Render==null) { return; }
		Render.OnChange(SpriteState.Swing);
		if (AudiosManager.Instance==null||Singleton<SoundsManager>.Instance==null) { return; }
		AudiosManager audios = AudiosManager.Instance;
		SoundsManager sounds = Singleton<SoundsManager>.Instance;
		audios.Play(AudioKind.Effect, sounds.sfxSwinging, false);
	}

	public void Drop()
	{
		if (ThisBody==null||Singleton<PlayersManager>.Instance==null||Singleton<LevelController>.Instance==null||Singleton<LevelController>.Instance.GetHooks().Count==0) { return; }
		PlayersManager player = Singleton<PlayersManager>.Instance;
		LevelController level = Singleton<LevelController>.Instance;
		level.GetHooks()[hook].Disconnect(ThisBody);
		Body2DEffector.ChangeGravity(ThisBody, player.gravity);
		joint = null;
		isCling = false;
		if (Render==null) { return; }
		Render.OnChange(SpriteState.Rolling);
	}

	public void Clear()
	{
		joint = null;
		isCling = false;
		clingDistance = 0.0f;
	}

	public bool IsConnected() {
		if (joint!=null) { return true; }
		return false;
	}
}
