using UnityEngine;

public class fireball_behavior : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The fireball is destroyed on any collision, not only on a player hit.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        { //make contact with enemy.
            print("hit");
            // Assumes every object tagged Player carries a player_state.
            col.gameObject.GetComponent<player_state>().DecreaseSize();
        }
        Destroy(gameObject);
    }
}
