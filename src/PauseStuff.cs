/*
 * Toggles the game's pause state whenever Escape is pressed.
 */
using UnityEngine;

public class PauseStuff : MonoBehaviour
{
	void Awake ()
    {
	
	}

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            PlayerInput.TogglePause();
        }
    }
}
