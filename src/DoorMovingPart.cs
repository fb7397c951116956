/*
 * Base for door parts that open and close, keeping the part's NavMeshObstacle carving in step so
 * that closed parts cut the nav mesh.
 */
using UnityEngine;

public abstract class DoorMovingPart : MonoBehaviour
{
    protected UnityEngine.AI.NavMeshObstacle navMeshObstacle;

    public void Awake()
    {
        this.EnsureNavMeshObstacle();

        if (this.navMeshObstacle != null)
        {
            this.navMeshObstacle.carving = true;
        }
    }

    /// <summary>
    /// SetClosed may move the part over time; SetClosedInstant puts it in place at once, as Door
    /// does on Awake and Restore.
    /// </summary>
    public abstract void SetClosed(bool isClosed);
    public abstract void SetClosedInstant(bool isClosed);

    protected void SetCarvingEnabled(bool newState)
    {
        this.EnsureNavMeshObstacle();

        if (this.navMeshObstacle != null)
        {
            this.navMeshObstacle.carving = newState;
        }
    }

    protected bool IsCarvingEnabled()
    {
        return this.navMeshObstacle != null && this.navMeshObstacle.carving;
    }

    /// <summary>
    /// The obstacle is looked up lazily so the carving helpers work even when called before this
    /// Awake. With no obstacle they do nothing and IsCarvingEnabled reports false.
    /// </summary>
    void EnsureNavMeshObstacle()
    {
        if (this.navMeshObstacle == null)
        {
            this.navMeshObstacle = this.GetComponent<UnityEngine.AI.NavMeshObstacle>();
        }
    }
}
