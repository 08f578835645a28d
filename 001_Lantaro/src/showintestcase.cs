/*
 * Destroys the GameObject it is on as soon as Unity calls Awake.
 */
using UnityEngine;

public class ShowInTestCase : MonoBehaviour
{
    void Awake()
    {
        Object.Destroy(gameObject);
    }
}
