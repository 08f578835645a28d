using UnityEngine;

public class Rotation : MonoBehaviour {
    Vector3 m_rand;
    float m_prevT;

	// Use this for initialization
	void Start () {
        m_rand = Random.onUnitSphere;
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.time - m_prevT > 10.0f) {
            m_rand = Random.onUnitSphere;
            m_prevT = Time.time;
        }

        // AngleAxis takes degrees, so this turns about 3.14 degrees per second around the current
        // axis.
        transform.rotation *= Quaternion.AngleAxis(Mathf.PI * Time.deltaTime, m_rand); 
	}
}
