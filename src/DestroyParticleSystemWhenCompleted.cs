/*
 * Destroys its GameObject in the first LateUpdate where no particle system on it or its children
 * is playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyParticleSystemWhenCompleted : MonoBehaviour
{
	private List< ParticleSystem > _particleSystems = new List<ParticleSystem>();

	void Start()
	{
		// Get own particle system components.
		ParticleSystem ownParticleSystem = GetComponent<ParticleSystem>();
		if( ownParticleSystem != null )
		{
			_particleSystems.Add( ownParticleSystem );
		}
		
		// Get children particle system components.
		_particleSystems.AddRange( GetComponentsInChildren<ParticleSystem>() );
	}
	
	void LateUpdate()
	{
		bool hasPlayingParticleSystems = false;
		
		for( int i = _particleSystems.Count - 1; i >= 0; --i )
		{
			// Destroyed systems count as not playing; an empty list destroys the object on the
			// first LateUpdate.
			if( _particleSystems[ i ] != null && _particleSystems[ i ].isPlaying )
			{
				hasPlayingParticleSystems = true;
				break;
			}
		}
		
		if( ! hasPlayingParticleSystems )
		{
			Destroy( gameObject );
		}
	}
}
