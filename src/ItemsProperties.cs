/*
 * Exposes an inspector-filled obstacle list through a static Instance, set by whichever component
 * last ran Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsProperties : MonoBehaviour {
    public List<Obstacle> obstacles;

    #region SINGLETON

    public static ItemsProperties Instance { get; private set; }

    private void Awake() {
        Instance = this;
    }

    #endregion
}
