/*
 * Reads sideways and jump input for player one or two, chosen by the number held in player_state,
 * and turns it into Rigidbody2D forces. Sideways force is added only while horizontal speed is
 * below a cap, and the sprite flips when input points against the facing direction. Jumps need
 * ground or another player under the feet, found by a line between two child points. Falling below
 * y = -4 marks the player dead.
 */
using UnityEngine;

public class player_move : MonoBehaviour
{

    player_state StateScript;
    Rigidbody2D rBody;
    float hInput;
    float vInput;
    float moveForce;
    float maxVelocity;
    Transform groundCheckL;
    Transform groundCheckR;
    bool grounded;
    int playerNum;
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        StateScript = GetComponent<player_state>();
        playerNum = StateScript.GetPlayerNumber();
        moveForce = 30f;
        maxVelocity = 3f;
        grounded = false;
        rBody = GetComponent<Rigidbody2D>();
        // Child order matters: children at indices 1 and 2 are taken as the left and right
        // ground-check points.
        groundCheckL = transform.GetChild(1);
        groundCheckR = transform.GetChild(2);
        print("start");

    }

    // Update is called once per frame
    void Update()
    {
        if (!StateScript.IsDead())
        {
            if (playerNum == 1)
            {
                hInput = Input.GetAxis("Horizontal1");
            }
            else if (playerNum == 2)
            {
                hInput = Input.GetAxis("Horizontal2");
            }
            else
            {
                print("ERROR: invalid player number");
            }
            if (Mathf.Abs(hInput) > 0)
            {
                // The cap only decides whether force is added: with hInput 1 and speed 2.9, 30
                // units of force are still added, so speed can pass 3.
                if (Mathf.Abs(rBody.velocity.x) < maxVelocity)
                {
                    rBody.AddForce(new Vector2(moveForce * hInput, 0));
                    if (StateScript.GetFacingRight() && hInput < 0)
                    { //flip
                        flip();
                    }
                    else if (!StateScript.GetFacingRight() && hInput > 0)
                    { //flip
                        flip();
                    }
                }
            }
            // The shift turns a layer index into a mask; standing on a player counts as grounded,
            // so players can jump off each other.
            grounded = Physics2D.Linecast(groundCheckL.position, groundCheckR.position, 1 << LayerMask.NameToLayer("Ground")) || Physics2D.Linecast(groundCheckL.position, groundCheckR.position, 1 << LayerMask.NameToLayer("Player"));
            if (playerNum == 1)
            {
                if (grounded && Input.GetButtonDown("Jump1"))
                {
                    rBody.AddForce(new Vector2(0, StateScript.GetJumpForce()));
                }
            }
            else if (playerNum == 2)
            {
                if (grounded && Input.GetButtonDown("Jump2"))
                {
                    rBody.AddForce(new Vector2(0, StateScript.GetJumpForce()));
                }
            }
            else
            {
                print("ERROR: invalid player number");
            }
            if (transform.position.y < -4)
            {
                StateScript.SetDead(true);
            }
        }
    }

    void flip()
    {
        StateScript.SetFacingRight(!StateScript.GetFacingRight());
        Vector2 tempscale = transform.localScale;
        tempscale.x *= -1;
        transform.localScale = tempscale;
    }
    /// <summary>
    /// player_collision calls this on the player whose foot touched another, adding jump force
    /// whether grounded or not.
    /// </summary>
    public void Jump()
    {
        print("calling jump");
        rBody.AddForce(new Vector2(0, StateScript.GetJumpForce()));
    }
}
