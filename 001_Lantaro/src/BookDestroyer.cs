using UnityEngine;

public class BookDestroyer : MonoBehaviour
{
    public bool finishedAnim = false;

    public ParticleSystem particleSystem;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Removes only this component, once the animation is done and every particle has expired.
        if(finishedAnim && particleSystem.particleCount == 0)
        {
            Destroy(this);
        }
    }

    public void FinishedAnim()
    {
        finishedAnim = true;
    }

}
