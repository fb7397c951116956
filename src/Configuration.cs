/*
 * Character tuning values grouped in one serializable class inside a ScriptableObject asset, so AI
 * timing, sensor ranges, movement speeds, effect prefabs, highlight colors and health thresholds
 * are edited in the Inspector. The Header attributes only group these fields in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Configuration : ScriptableObject
{
    [System.Serializable]
    public class Characters
    {
        [Header("Ai")]
        public float sensorCheckDelay;
        public float conditionCheckDelay;

        [Header("Sensor")]
        public LayerMask sightBlockers;
        public float sightRadius;
        public float guaranteedPlayerSuspectRadius;

        [Header("Movement")]
        public float moveNextDist;        

        public float walkSpeed;
        public float walkSpeedRandomRange;
        public float walkFastSpeed;

        public float runSpeed;
        public float runFastSpeed;

        [Header("Effects")]
        public GameObject anihilationPSPrefab;
        public GameObject bloodStrikePSPrefab;

        [Header("Highlight")]
        public Color highlightColorNone;
        public Color highlightColorNormal;
        public Color highlightColorSpecial;
        public Color highlightColorAllied;
        public Color highlightColorTarget;

        [Header("Health")]
        public int anihilationHp = -100;
    }

    public Characters characters;
}
