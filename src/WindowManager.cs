/*
 * Tracks registered window objects; IsWindowOpen is true while any of them is active, and false
 * when none are registered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    public bool IsWindowOpen => windows.Any((window) => window.activeSelf);
    private List<GameObject> windows = new List<GameObject>();

    public void AddWindow(GameObject window)
    {
        windows.Add(window);
    }
}
