/*
 * Spawns a stickman of the chosen kind under this object each time it is enabled.
 */
using UnityEngine;

public class StickmanContainer : MonoBehaviour
{
	public StickmanKind kind;
	void OnEnable() { Init(); }

	void Init()
	{
		if (Singleton<PlayersManager>.Instance==null) { return; }
		Singleton<PlayersManager>.Instance.SpawnPlayer(kind, transform);
	}
}
