/*
 * Holds tuning values for speed, obstacle and stripe spawning, climb and dive motion, and camera
 * offset, exposed through a static Instance set in Awake so other scripts can read them without
 * holding a reference.
 */
using UnityEngine;

public class SpeedProperties : MonoBehaviour {
    /// <summary>
    /// Stays null until Awake runs; if several copies exist in the scene, the last one to wake
    /// replaces the others.
    /// </summary>
    public static SpeedProperties Instance { get; private set; }
    public float forwardMinMovingSpeed;
    public float forwardMinMovingSpeed_Survival;        
    public float forwardMaxMovingSpeed;    
    public float speedIncreasingTime;

    public float obstaclesFreqFrequence;
    public float obstaclesFreqMin;
    public float obstaclesFreqMax;
    public float obstaclesFreqChangeCoefficient;

    // doubleStripeFreq - частота появления полосок в виде :::
    public float doubleStripeFreqFrequence;
    public float doubleStripeFreqMin;
    public float doubleStripeFreqMax;
    public float doubleStripeFreqChangeCoefficient;

    public float movingUpTime;
    public float movingDownTime;

    public float movingUpAltitude;
    public float movingDownAltitude;

    public float movingUpXRotation;
    public float movingDownXRotation;
    
    public float cameraDeltaY;

    public Transform CameraTransform;
    public Transform PersonTransform;

    private void Awake()
    {
        Instance = this;
    }
}
