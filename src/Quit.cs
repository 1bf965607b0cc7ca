/*
 * A window whose QuitGame call closes the application; in the editor it has no effect.
 */
using UnityEngine;

public class Quit : Window
{
    public void QuitGame()
	{
        Application.Quit();
	}
}
