/*
 * Creates a copy of spawnStuff at this object's position with no rotation, parented under this
 * transform.
 */
using UnityEngine;

public class BookInstantiater : MonoBehaviour
{
    public GameObject spawnStuff;

    public void SpawnNewStuff()
    {
        var obj = Instantiate(spawnStuff, transform.position, Quaternion.identity, transform);
    }

}
