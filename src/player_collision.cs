using UnityEngine;

public class player_collision : MonoBehaviour
{
    player_state StateScript;

    // Use this for initialization
    void Start()
    {
        StateScript = GetComponent<player_state>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A trigger tagged Foot is expected to be a child of the other player, whose player_move gets
    /// the stomp bounce.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Arm")
        { //hit player with arm
            // The arm is hidden at once so one punch counts only one hit.
            col.gameObject.SetActive(false);
            StateScript.DecreaseSize();

        }
        if (col.gameObject.tag == "Foot")
        {
            StateScript.DecreaseSize();
            // The stomping player bounces upward after landing on this one.
            col.gameObject.transform.parent.gameObject.GetComponent<player_move>().Jump();
        }
    }
}
