/*
 * Loads the instructions, title or main game scene by name, one public method per scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEvents : MonoBehaviour
{

    public void ShowInstructions()
    {
        Application.LoadLevel("instructions");
    }

    public void ShowTitleScreen()
    {
        Application.LoadLevel("titleScreen");
    }

    public void PlayGame()
    {
        Application.LoadLevel("mainGame");
    }
}
