// Stand-in for PathologicalGames' PoolManager: a pool despawns (deactivates) an object after a delay.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool
	{
		public void Despawn(Transform instance, float seconds)
		{
			Engine.After(seconds, () => { if (instance != null) instance.gameObject.SetActive(false); });
		}
	}
}
