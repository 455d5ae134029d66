/*
 * Lets a full-size living player fire a projectile sideways from an origin point in the facing
 * direction, with at most one throw per half second.
 */
using UnityEngine;

public class player_throw : MonoBehaviour
{

    public GameObject projectile;
    player_state StateScript;
    public Transform projectileOrigin;
    bool throwing;
    float throwForce = 250f;


    // Use this for initialization
    void Start()
    {
        throwing = false;
        StateScript = GetComponent<player_state>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!StateScript.IsDead())
        {
            // Size must equal 3, so after one hit the player can no longer throw; the button name
            // is built from the number, so player 2 reads Fire2.
            if (!throwing && StateScript.GetSize() == 3f && Input.GetButtonDown("Fire" + StateScript.GetPlayerNumber()))
            {
                throwing = true;
                ThrowFireBall();
            }
        }
    }

    void ThrowFireBall()
    {
        GameObject fireball = Instantiate(projectile, projectileOrigin.position, projectileOrigin.rotation) as GameObject;
        if (StateScript.GetFacingRight())
        {
            fireball.GetComponent<Rigidbody2D>().AddForce(new Vector2(throwForce, 0));
        }
        else
        {
            fireball.GetComponent<Rigidbody2D>().AddForce(new Vector2(-throwForce, 0));
        }
        // Re-enables throwing after 0.5 seconds.
        Invoke("EnableThrowing", .5f);
    }
    void EnableThrowing()
    {
        throwing = false;
    }
}
