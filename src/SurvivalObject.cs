/*
 * Sets each listed renderer's main texture to the normal or survival texture according to the game
 * mode. Any other mode leaves the textures unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class SurvivalObject : MonoBehaviour 
{
	public Texture2D normalTexture;
	public Texture2D survivalTexture;

	public List<Renderer> renderers;

	public void SetTexture(GameController.GameMode mode)
	{
		foreach (var r in renderers)
		{
			switch (mode)
			{
			case GameController.GameMode.Normal:
				r.material.mainTexture = normalTexture;
				break;
			case GameController.GameMode.Survival:
				r.material.mainTexture = survivalTexture;
				break;
			}
		}
	}
}
