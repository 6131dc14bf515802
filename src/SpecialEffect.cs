/*
 * Turns a group of particle systems and plain renderers on or off together. The effect type
 * decides how particles stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialEffect : MonoBehaviour {

	public List<ParticleSystem> particles;
	public List<Renderer> nonParticles;

	public EffectType type;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	public void SetEnabled(bool b)
	{
		foreach (var particle in particles)
		{
			switch (type)
			{
			case EffectType.Continuous:
				if (b)
					particle.Play ();
				// Disabling a Continuous effect only stops emission, so particles already alive
				// play out. Once effects are stopped outright.
				particle.enableEmission = b;
				break;
			case EffectType.Once:
				if (b)
					particle.Play ();
				else
					particle.Stop ();
				break;
			}
		}
		foreach (var nonParticle in nonParticles)
		{
			nonParticle.enabled = b;
		}
	}
	
	public void Disable()
	{
		SetEnabled(false);
	}
	
	public void Enable()
	{
		SetEnabled(true);
	}

	public enum EffectType
	{
		Once,
		Continuous
	}
}
