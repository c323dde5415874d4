/*
 * Waits 2.5 seconds after the scene starts, then loads build index 1.
 */
using System.Collections;
using UnityEngine;

public class SecondSlpashScreen : MonoBehaviour
{
    public void Start()
    {
        StartCoroutine(_Start());
    }

    private IEnumerator _Start()
    {
        yield return new WaitForSeconds(2.5f);
        Application.LoadLevel(1);
    }
}
