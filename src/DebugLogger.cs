/*
 * Writes the given message to the Unity console through Debug.Log.
 */
using UnityEngine;

public class DebugLogger : MonoBehaviour
{
    public void Print(string message)
    {
        Debug.Log(message);
    }
}
