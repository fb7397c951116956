/*
 * Makes sure a Rewired InputManager exists and caches it. An existing one in the scene is reused;
 * otherwise the InputController prefab is instantiated from Resources.
 */
using UnityEngine;
using Rewired;

public static class RewiredUtils
{
    private static InputManager _instance;

    public static void Ensure()
    {
        // After the first successful call, later calls return immediately.
        if(_instance != null)
            return;

        InputManager inputManager = (InputManager)UnityEngine.Object.FindObjectOfType(typeof(InputManager));

        if(inputManager == null)
        {
            var r = UnityEngine.Object.Instantiate(Resources.Load("InputController", typeof(GameObject))) as GameObject;
            _instance = r.GetComponent<InputManager>();
        }
        else
        {
            _instance = inputManager.GetComponent<InputManager>();
        }
    }
}
