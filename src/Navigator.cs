/*
 * Loads the scene at the given build index when NavigateTo is called.
 */
using UnityEngine;

public class Navigator : MonoBehaviour
{
    public void NavigateTo (int level)
    {
        Application.LoadLevel(level);
    }
}
