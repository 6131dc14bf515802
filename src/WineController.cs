/*
 * While the player holds the GoldenStaff power-up, each frame moves this object toward the player
 * at 1.5 times the forward speed, but only within roadWidth of them.
 */
using UnityEngine;

public class WineController : MonoBehaviour
{	
	void Start()
	{
	}
	
	void Update()
	{
        if (PersonController.Instance.IsPowerUp(PowerUp.PowerUpType.GoldenStaff))
        {
            Magnet();
        }
	}

    void Magnet()
    {
        if (ToPlayerDistance > TerrainController.Instance.roadWidth)
        {

            return;
        }


        // Normalizing makes the step independent of distance, and Time.deltaTime makes it a rate
        // per second.
        transform.position += ToPlayerDirection.normalized * Time.deltaTime * PersonController.Instance.ForwardMovingSpeed * 1.5f;
    }

    Vector3 ToPlayerDirection
    {
        get { return PersonController.PlayerPosition - transform.position; }
    }

    float ToPlayerDistance
    {
        get { return Vector3.Distance(PersonController.PlayerPosition, transform.position); }
    }
}
