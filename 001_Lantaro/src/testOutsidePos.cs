/*
 * Logs the world positions of the background and of three outside location children, each found by
 * name under this object.
 */
using UnityEngine;

public class testOutsidePos : MonoBehaviour
{
    void Start()
    {
        // Transform.Find with a plain name searches direct children only.
        Transform ob=transform.Find("OutsideBackground");
        Vector3 work=transform.Find("Outside_Work").position;
        Vector3 store=transform.Find("Outside_Store").position;
        Vector3 school=transform.Find("Outside_School").position;
        Debug.Log("背景位置: "+ob.position);
        Debug.Log("work位置: "+work);
        Debug.Log("store位置: "+store);
        Debug.Log("school位置: "+school);
    }
}
