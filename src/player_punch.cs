/*
 * Shows a player's arm object for 0.2 seconds when that player's punch button is pressed, while
 * alive and not already punching.
 */
using UnityEngine;

public class player_punch : MonoBehaviour
{

    int playerNum;
    player_state StateScript;
    public GameObject arm;
    bool punching;

    // Use this for initialization
    void Start()
    {
        punching = false;
        // Hidden at start so the arm is out only during a punch.
        arm.SetActive(false);
        StateScript = GetComponent<player_state>();
        playerNum = StateScript.GetPlayerNumber();
    }

    // Update is called once per frames
    void Update()
    {
        if (!StateScript.IsDead())
        {
            if (!punching)
            {
                if (playerNum == 1 && Input.GetButtonDown("Punch1"))
                {
                    throwPunch();
                }
                else if (playerNum == 2 && Input.GetButtonDown("Punch2"))
                {
                    throwPunch();
                }
            }
        }
    }

    void throwPunch()
    {
        // punching stays true until StopPunch runs 0.2 seconds later, so pressing again mid-punch
        // does nothing and the arm stays out for the full time.
        punching = true;
        print("punching");
        arm.SetActive(true);
        Invoke("StopPunch", .2f);

    }

    void StopPunch()
    {
        print(" done punching");
        arm.SetActive(false);
        punching = false;
    }
}
