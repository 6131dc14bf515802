/*
 * A MonoBehaviour holding one public flag, false by default, which Unity serializes and shows in
 * the Inspector.
 */
using UnityEngine;

public class iAdController : MonoBehaviour
{
    public bool showOnTop = false;
}
