/*
 * Abstract base for scene UI that adds no members to BaseUi.
 */
using UnityEngine;

public abstract class BaseSceneUi : BaseUi
{
    
}
