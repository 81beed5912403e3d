/*
 * Only exposes a particle system field for other code to use.
 */
using UnityEngine;

public class UnlockFxManager : MonoBehaviour
{
	public ParticleSystem particleSystem;

	public UnlockFxManager()
	{		
	}
}
