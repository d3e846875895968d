/*
 * Loads the scene at build index 1 when started; Update is empty.
 */
using UnityEngine;

public class Login91 : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel(1);
    }

    void Update()
    {
    }
}
