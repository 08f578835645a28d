/*
 * Destroys the GameObject it is on as soon as Unity calls Awake.
 */
using UnityEngine;

public class ShowInDemo : MonoBehaviour
{
    void Awake()
    {
        Object.Destroy(gameObject);
    }
}
