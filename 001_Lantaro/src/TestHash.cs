/*
 * Logs whether Animator.StringToHash of a full state path and of a bare state name matches a fixed
 * hash value.
 */
using UnityEngine;

public class TestHash : MonoBehaviour
{
    void Start()
    {
        int valueOne = 1718862356;

        int valueTwo = UnityEngine.Animator.StringToHash("Base.Move");

        int valueThree = UnityEngine.Animator.StringToHash("Move");

        // The comparisons are only logged; nothing else uses the result.
        Debug.Log("------------------------------------------------------->  Comparison is " + valueOne + ", our value is +"
         + valueTwo + ", similarity is " + (valueOne == valueTwo));

        Debug.Log("------------------------------------------------------->  Comparison is " + valueOne + ", our value is +"
         + valueThree + ", similarity is " + (valueOne == valueThree));
    }

    void Update()
    {

    }
}
