/*
 * Holds one player's number, size, life, facing and jump force, which the move, punch and throw
 * scripts read each frame. Hits lower size from 3; each step plays a shrink animation, disables
 * one box collider and lowers the arm, and at 0 the player dies and is rotated. Death by either
 * route shows the game-over panel naming the other player as winner.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_state : MonoBehaviour
{

    Animator anim;
    public GameObject gameOverScreen;
    public Text gameOverText;

    public int playerNumber;
    int size;
    bool dead;
    float jumpForceLarge = 460f;
    /// <summary>
    /// The smaller body jumps harder: 520 against 460.
    /// </summary>
    float jumpForceSmall = 520f;
    float jumpForce;
    bool facingRight;

    BoxCollider2D[] boxes;
    public GameObject arm;

    // Use this for initialization
    public void Start()
    {
        size = 3;
        dead = false;
        jumpForce = jumpForceLarge;
        anim = GetComponent<Animator>();
        boxes = GetComponents<BoxCollider2D>();
        if (playerNumber == 1)
        {
            facingRight = true;
        }
        else
        {
            facingRight = false;
        }

    }

    public bool GetFacingRight()
    {
        return facingRight;
    }
    public void SetFacingRight(bool newFacing)
    {
        facingRight = newFacing;
    }

    public void DecreaseSize()
    {
        print("decreasing size ");
        size--;
        if (size == 0)
        {
            dead = true;
            ShowWinScreen();
            transform.Rotate(0, 0, 90);
        }
        if (size == 2)
        {
            anim.SetTrigger("Medium");
            // Indices follow GetComponents order, so the third and then the second BoxCollider2D
            // are the parts removed when shrinking.
            boxes[2].enabled = false;
            arm.transform.position = new Vector2(arm.transform.position.x, arm.transform.position.y - .3f);
        }
        if (size == 1)
        {
            anim.SetTrigger("Small");
            boxes[1].enabled = false;
            arm.transform.position = new Vector2(arm.transform.position.x, arm.transform.position.y - .31f);
        }
        // Example: from 3, one hit gives 2 and keeps 460; a second gives 1 and switches to 520.
        if (size > 1)
        {
            jumpForce = jumpForceLarge;
        }
        else
        {
            jumpForce = jumpForceSmall;
        }
    }

    public float GetSize()
    {
        return size;
    }

    public bool IsDead()
    {
        return dead;
    }

    public void SetDead(bool newDead)
    {
        dead = newDead;
        if (dead)
        {
            ShowWinScreen();
        }
    }

    public float GetJumpForce()
    {
        return jumpForce;
    }

    public int GetPlayerNumber()
    {
        return playerNumber;
    }

    void ShowWinScreen()
    {
        // The activeSelf check keeps the first result, so a later death of the other player
        // doesn't overwrite the winner text.
        if (!gameOverScreen.activeSelf)
        {
            if (playerNumber == 1)
            {
                gameOverText.text = "PLAYER 2 WINS!";
                gameOverText.color = new Color(.1f, 1f, .1f);

            }
            else
            {
                gameOverText.text = "PLAYER 1 WINS!";
                gameOverText.color = new Color(1f, .1f, .1f);

            }
            gameOverScreen.SetActive(true);
        }
    }
}
