/*
 * Plays a one-shot effect built from child curve, particle and sprite animations, and deactivates
 * the whole object once play_time seconds pass unless isLoop is set. Start caches the children;
 * each later re-enable restarts the timer and replays them, while disabling clears live particles.
 */
using UnityEngine;

public class EffectHandler : MonoBehaviour {

	public float play_time = 1.3f;
	public bool isLoop   = false;

	float start_time;
	NcCurveAnimation[]		nc_curves;
	NcParticleSystem[]		nc_pariticles;
	NcSpriteAnimation[]		nc_sprites;
	

	/// <summary>
	/// Stays false until Start runs, so the first OnEnable, which Unity calls before Start, skips
	/// replaying uncached children.
	/// </summary>
	bool isStart = false;

	void Start () 
	{	
		nc_curves    = transform.GetComponentsInChildren< NcCurveAnimation >();
		nc_pariticles= GetComponentsInChildren< NcParticleSystem >();
		nc_sprites   = GetComponentsInChildren< NcSpriteAnimation >();
		start_time   = Time.time;


		isStart = true;
	}

	void LateUpdate () 
	{
	
		if (isLoop)
			return ;
		
		// With the default 1.3 seconds, an effect started at time 10 deactivates on the first
		// frame after 11.3.
		if (start_time + play_time < Time.time)
		{
			AnimactionEnd();
		}
	}

	void OnEnable()
	{
		if (!isStart)
			return;
					
		StarPlay();
	}

	void OnDisable()
	{
		if( nc_pariticles == null )
			return;

		foreach( NcParticleSystem engineParticle in nc_pariticles )
		{
			if( null != engineParticle )
				engineParticle.GetComponent<ParticleSystem>().Clear();
		}
	}

	void StarPlay()
	{
		start_time   = Time.time;

		foreach (NcCurveAnimation one in nc_curves)
			one.ResetAnimation();


		foreach( NcParticleSystem engineParticle in nc_pariticles )
		{
			engineParticle.ResetParticleSystem();
			engineParticle.GetComponent<ParticleSystem>().Play();
		}

		foreach (NcSpriteAnimation spr in nc_sprites)
			spr.ResetAnimation();
	}

	void AnimactionEnd()
	{
		gameObject.SetActiveRecursively(false);
	}
}
