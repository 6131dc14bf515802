/*
 * Makes a character model blink by toggling its renderer, and a nested Object22 renderer when
 * present, on a fixed period, and can make it visible again. SetBlinking starts the cycle and
 * Update runs it. SetColor stops it. All three do nothing while characterModel is unassigned.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	/* Properties */
	public Renderer CharacterRenderer {
		get {
			return characterModel.GetComponent<Renderer>();
		}
	}

	public Transform characterModel;
	
	void Start()
	{
	}
	
	void Update ()
	{
		if (characterModel == null)
			return;
		
		// The period is added to the scheduled time rather than to Time.time, so switches stay on
		// a fixed grid: if blinking starts at 1.0 with period 0.2, switches fall at 1.2, 1.4 and
		// 1.6 even when frames arrive late.
		if (blinking && Time.time >= nextBlinkSwitchTime) {
			blinkingPhase ++;
			nextBlinkSwitchTime += blinkingPeriod;
			CharacterRenderer.enabled = !CharacterRenderer.enabled;
			if ((transform.FindChild ("InnerHolder") != null && 
			     transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation") != null &&
			     transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation").FindChild ("Object22") != null)) {
				transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation").FindChild ("Object22").renderer.enabled = !transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation").FindChild ("Object22").renderer.enabled;
			}
		}
	}

	public void SetBlinking(Color color1, Color color2, float period)
	{
		if (characterModel == null)
			return;
		
		// Only a fresh start resets the timer. Calling again while already blinking only changes
		// the period used after the next switch.
		if (!blinking) {
			blinking = true;
			nextBlinkSwitchTime = Time.time + period;
			blinkingPhase = 0;
		}
		blinkingPeriod = period;
	}

	public void SetColor(Color color) {
		if (characterModel == null)
			return;
		
		blinking = false;
		CharacterRenderer.enabled = true;
		if ((transform.FindChild ("InnerHolder") != null && 
			transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation") != null &&
			transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation").FindChild ("Object22") != null)) {
			transform.FindChild ("InnerHolder").FindChild ("dragon_characters_animation").FindChild ("Object22").renderer.enabled = true;
		}
	}

	bool blinking;
	float nextBlinkSwitchTime;
	float blinkingPeriod;
	int blinkingPhase;
}
