/*
 * Holds smoke GameObjects assigned in the Inspector; it has no behaviour.
 */
using UnityEngine;

public class SmokesParticle : MonoBehaviour {
    public GameObject[] smokes;
}
