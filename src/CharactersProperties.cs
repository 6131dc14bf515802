using UnityEngine;

/// <summary>
/// Character settings: how far aside the character may fall when the run ends.
/// </summary>
public class CharactersProperties : SingletonMono<CharactersProperties>
{
	public float MinFallShifted;
	public float MaxFallShifted;
}
