/*
 * Base for episode objectives driven from outside by three calls. Init runs first, then repeated
 * CheckActivation and OnUpdate calls move the objective between states. Subclasses hook setup in
 * BeforeInit and signal completion either by polling in Process or by setting isFinished from
 * event handlers. Either way, the flag only takes effect in OnUpdate while the objective is
 * active. State and the finished flag round-trip through the save system under this component's
 * UniqueId.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Lifecycle: NOT_ACTIVE until every dependency is FINISHED, then ACTIVE while Process is polled,
/// FINALIZING while onDone runs, then FINISHED. The state is saved, keyed by the UniqueId.
/// </summary>
[RequireComponent(typeof(UniqueId))]
public abstract class ObjectiveBase : MonoBehaviour, Objective, Saveable
{
    /// <summary>
    /// Init drops null entries from this list, and it must be assigned before Init runs.
    /// </summary>
    [Header("Dependencies")]
    public List<ObjectiveBase> dependsOn;
    
    [Header("Advices")]
    public Dialog advice;
    public string contextHelp;

    [Header("Activation")]
    public ActionList onActivated;

    [Header("On Done")]
    public ActionList onDone;

    public enum ObjectiveState
    {
        ACTIVE,
        FINISHED,
        NOT_ACTIVE,
        FINALIZING
    };

    public ObjectiveState currentState;
    /// <summary>
    /// Until Init has run, OnUpdate and CheckActivation do nothing.
    /// </summary>
    bool initialized = false;

    [Header("System")]
    public bool showDirections = true;

    /// <summary>
    /// Subclasses may set this at any time, but it only triggers Finish from OnUpdate while the
    /// objective is ACTIVE.
    /// </summary>
    protected bool isFinished = false;

    /// <summary>
    /// This stays null when directions are disabled or the subclass creates none, so every use
    /// checks it.
    /// </summary>
    protected ObjectiveDirection objectiveDirection;

    public virtual void Process()
    {
    }

    public ObjectiveState GetState()
    {
        return currentState;
    }

    public void Init()
    {
        currentState = ObjectiveState.NOT_ACTIVE;
        // BeforeInit runs first so that any direction marker it creates already exists when
        // Activate turns the marker on.
        BeforeInit();

        dependsOn.RemoveAll(o => o == null);
        // Objectives without dependencies activate immediately. Others wait for CheckActivation.
        if (dependsOn.Count == 0)
            Activate();

        initialized = true;
    }

    protected virtual void BeforeInit()
    {

    }

    /// <summary>
    /// This creates the two ActionList children that Activate and Finish execute without null
    /// checks.
    /// </summary>
    public void EditorInit()
    {
        GameObject onActivatedGo = new GameObject();
        onActivatedGo.transform.parent = transform;
        onActivatedGo.name = "_onActivatedAL";
        onActivated = onActivatedGo.AddComponent<ActionList>();

        GameObject onDoneGo = new GameObject();
        onDoneGo.transform.parent = transform;
        onDoneGo.name = "_onDoneAL";
        onDone = onDoneGo.AddComponent<ActionList>();
    }

    public void OnUpdate()
    {
        if (initialized == false)
            return;

        if (currentState == ObjectiveState.ACTIVE)
        {
            Process();

            if (isFinished)
                Finish();
        }
    }

    public void CheckActivation()
    {
        if (initialized == false)
            return;

        if (currentState == ObjectiveState.NOT_ACTIVE && PrerequirementsDone())
            Activate();
    }

    private void Activate()
    {
        currentState = ObjectiveState.ACTIVE;
        
        if(objectiveDirection != null)
            objectiveDirection.activated = true;

        onActivated.Execute();
    }

    private void Finish()
    {
        currentState = ObjectiveState.FINALIZING;

        if (objectiveDirection != null)
            objectiveDirection.activated = false;

        // The objective stays FINALIZING until onDone calls back. Because the state is no longer
        // ACTIVE, OnUpdate cannot call Finish a second time meanwhile.
        onDone.Execute(FinalizeObjective);
    }

    private void FinalizeObjective()
    {
        currentState = ObjectiveState.FINISHED;
    }

    // Check deps
    private bool PrerequirementsDone()
    {
        // All returns true on an empty list anyway, so the Count check is just a shortcut.
        return dependsOn.Count == 0 || dependsOn.All(r => r.currentState == ObjectiveState.FINISHED);
    }

    public bool IsActive()
    {
        return currentState == ObjectiveState.ACTIVE;
    }

    public bool ShowAdvice()
    {
        if (advice == null)
        {
            Debug.LogWarning("No advice text for objective.");
            return false;
        }

        advice.Play();
        return true;
    }

    public bool AddDependency(ObjectiveBase dependency)
    {
        if (dependsOn == null)
            dependsOn = new List<ObjectiveBase>();

        // Duplicates are rejected, and the return value tells whether the dependency was added.
        if(dependsOn.Contains(dependency) == false)
        {
            dependsOn.Add(dependency);
            return true;
        }

        return false;
    }

    public bool RemoveDependency(ObjectiveBase dependency)
    {
        // A null list is replaced with an empty one, and false is returned.
        if(dependsOn == null)
        {
            dependsOn = new List<ObjectiveBase>();
            return false;
        }

        if(dependsOn.Contains(dependency))
        {
            dependsOn.Remove(dependency);
            return true;
        }

        return false;
    }

    protected void CreateObjectiveDirection(Transform transform, ObjectiveBase objective)
    {
        // When showDirections is false, no marker is created.
        if(showDirections)
            objectiveDirection = IngameUi.instance.AddObjectiveDirection(transform, objective);
    }

    #region Saveable
    public void Save()
    {
        this.SaveValue<ObjectiveState>(currentState, "state");
        this.SaveValue<bool>(isFinished, "isFinished");
    }

    public void Restore()
    {
        currentState = this.LoadValue<ObjectiveState>("state");

        // A saved FINALIZING state is turned straight into FINISHED rather than running onDone
        // again.
        if (currentState == ObjectiveState.FINALIZING)
            FinalizeObjective();

        // The marker is shown only if the restored state is ACTIVE.
        if (objectiveDirection != null)
            objectiveDirection.activated = currentState == ObjectiveState.ACTIVE;

        isFinished = this.LoadValue<bool>("isFinished");
    }

    public string GetUid()
    {
        return this.GetDefaultUid();
    }
    #endregion

    /// <summary>
    /// Subclasses override this to format extra values into the help text.
    /// </summary>
    public virtual string GetText()
    {
        return contextHelp;
    }
}
