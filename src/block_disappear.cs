using UnityEngine;

public class block_disappear : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Each block picks its own delay between 60 and 80 seconds, so blocks vanish one by one.
        Invoke("Disappear", Random.Range(60f, 80f));
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Disappear()
    {
        Destroy(gameObject);
    }
}
