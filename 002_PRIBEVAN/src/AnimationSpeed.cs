/*
 * Sets the playback speed of one named clip on the attached Animation component.
 */
using PRIBEVAN;using UnityEngine;using System.Collections;

[System.Serializable]
public class AnimationSpeed : MonoBehaviour {
    [SerializeField]
    public string animationName = "Clip001";
    public float speed = 1.0f;

    // Use this for initialization
    void Start() {
        // This runs only once, in Start, so later changes to speed do not reach the clip.
        this.GetComponent<Animation>()[animationName].speed = speed;
    }
}
