/*
 * Holds a builder class with one GameObject field and an empty Init.
 */
using UnityEngine;

public static class GameObjectHelper {

    public class GameObjectBuilder
    {
        public GameObject go;

        public void Init()
        {
            
        }
    }

}
