/*
 * Removes a particle effect after its start lifetime plus duration, either despawning it to the
 * "Particles" pool or destroying it.
 */
using UnityEngine;
using PathologicalGames;

public class Lifespan : MonoBehaviour 
{
	void OnEnable() {
		ParticleSystem ps = GetComponent<ParticleSystem>();
		if(JMFUtils.isPooling){
			PathologicalGames.PoolManager.Pools["Particles"].Despawn(gameObject.transform, ps.startLifetime + ps.duration);
		}
		else{
			Object.Destroy(gameObject, ps.startLifetime + ps.duration);
		}
	}
}
