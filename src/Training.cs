/*
 * Runs per-level tutorials. Awake records the numbers of the child maps under trainingMaps.
 * SetupTraining, for a level that has a map and no completion flag, marks the level complete at
 * once, queues that map's clickables, invokers and replacement colliders, and focuses the first of
 * each. Objects report OnInvokerActivated and OnTrainingActionComplete, and only the focused
 * invoker or clickable reacts. The focused invoker points the pointer at the current clickable;
 * the clickable then advances to the next one. Running out of clickables ends training.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Training : MonoBehaviour
{
    public const int TRAINING_LEVELS_COUNT = 20;
    public const string TRAINING_PREFS_KEY = "TRAINING_COMPLETED_";

    public static Training instance = null;

    public Pointer pointer;
    public GameObject traningPlane;

    public GameObject trainingMaps;
    private TrainingMap currentTrainingMap;

    private Queue<ClickableByTraining> trainingObjects;
    private Queue<TrainingEventInvoker> trainingInvokers;
    private Queue<BoxCollider> replacedBoxColliders;

    private List<int> levelMapsNumbers = new List<int>();

    public ClickableByTraining currentClickable;
    public TrainingEventInvoker currentInvoker;

    void Awake()
    {
        instance = this;
        CollectLevelMapsNumbers();
    }

    public void SetupTraining()
    {
        if (isTrainingLevel())
        {
            // The flag is written at setup, so leaving the level mid-tutorial still counts the
            // tutorial as done.
            CompleteTrainingForCurrent();
            Transform targetMapTransform = trainingMaps.transform.FindChild(GameRules.level.number.ToString());
            // A child named "07" is recorded as 7 in Awake, yet FindChild("7") finds nothing, so
            // training ends here and DisableOtherMaps is skipped.
            if (targetMapTransform == null) {
                OnTrainingEnd();
                return;
            }
            currentTrainingMap = targetMapTransform.GetComponent<TrainingMap>();
            trainingObjects = new Queue<ClickableByTraining>();
            foreach (var obj in currentTrainingMap.clickableByTraningObjects)
            {
                trainingObjects.Enqueue(obj);
            }
            trainingInvokers = new Queue<TrainingEventInvoker>();
            foreach (var invokObj in currentTrainingMap.invokers)
            {
                trainingInvokers.Enqueue(invokObj);
            }
            replacedBoxColliders = new Queue<BoxCollider>();
            foreach (var collider in currentTrainingMap.replacedBoxColliders)
            {
                // Replacement colliders stay hidden until the pointer shows one.
                collider.gameObject.SetActive(false);
                replacedBoxColliders.Enqueue(collider);
            }

            // The first clickable is focused but not pointed at until the focused invoker fires.
            FocusNextInvoker();
            FocusNextTrainingObject();
        }
        DisableOtherMaps();
    }

    public bool isTrainingLevel()
    {
        if (IsCompletedTrainingForCurrent())
            return false;
        if (levelMapsNumbers.Contains(GameRules.level.number))
            return true;
        return false;
    }

    void CollectLevelMapsNumbers()
    {
        foreach (Transform t in trainingMaps.transform)
        {
            // Throws if any child map has a non-integer name.
            int mapNum = int.Parse(t.name);
            levelMapsNumbers.Add(mapNum);
        }
    }


    void DisableOtherMaps()
    {
        foreach (Transform t in trainingMaps.transform)
        {
            // Names are compared as strings, so a map named "07" is disabled on level 7.
            if (t.name != GameRules.level.number.ToString())
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    public void InvokeFocused()
    {
        pointer.PointTo(currentClickable);
    }

    public void FocusNextTrainingObject()
    {
        if (trainingObjects.Count > 0)
        {
            currentClickable = trainingObjects.Dequeue();
            // Relocating clickables take replacement colliders in queue order, so the map's
            // collider list must follow the order of its relocating clickables.
            if (currentClickable.needToRelocate && replacedBoxColliders.Count > 0)
            {
                currentClickable.relocatedBoxCollider = replacedBoxColliders.Dequeue();
            }
        }
        else
        {
            OnTrainingEnd();
        }
    }

    public void FocusNextInvoker()
    {
        if (trainingInvokers.Count > 0)
        {
            currentInvoker = trainingInvokers.Dequeue();
        }
    }

    public void OnTrainingEnd()
    {
        // if pointing to button
        if (currentClickable != null &&  pointer.gameObject.activeSelf)
            pointer.Unpoint(currentClickable);
        currentClickable = null;
        currentInvoker = null;
        // trainingObjects is still null if SetupTraining never queued a map.
        if(trainingObjects != null)
            trainingObjects.Clear();
        traningPlane.SetActive(false);
        pointer.gameObject.SetActive(false);
    }

    public List<ClickableByTraining> LoadTrainingMap(int LevelNum)
    {
        List<ClickableByTraining> ClickableByTraningObjects = new List<ClickableByTraining>();
        return ClickableByTraningObjects;
    }
    public void OnInvokerActivated(GameObject invokerObject)
    {
        TrainingEventInvoker invoker = invokerObject.GetComponent<TrainingEventInvoker>();
        // Reports from any object other than the focused invoker are ignored.
        if (invoker != null && invoker.IsFocused())
        {
            invoker.InvokeEvent();
        }
    }

    public void OnTrainingActionComplete(GameObject trainingObject)
    {
        ClickableByTraining clickebleObject = trainingObject.GetComponent<ClickableByTraining>();
        if (clickebleObject != null && clickebleObject.IsFocused())
        {
            clickebleObject.OnActionComplete();
        }
    }
    public void CompleteTrainingForCurrent()
    {
        PlayerPrefs.SetInt(TRAINING_PREFS_KEY + GameRules.level.number, 1);
    }

    public bool IsCompletedTrainingForCurrent()
    {
        return PlayerPrefs.GetInt(TRAINING_PREFS_KEY + GameRules.level.number) == 1;
    }
    /// <summary>
    /// Rewrites the flags for levels 1 to 20 from the played count; e.g. a count of 5 marks levels
    /// 1–4 complete and 5–20 not.
    /// </summary>
    public static void UpdateTrainingState()
    {
        int maxLoadedLevel = ProgressPreferences.instance.GetPlayedLevelsCount();
        for (int i = 1; i <= TRAINING_LEVELS_COUNT; i++)
        {
            if (i > maxLoadedLevel - 1)
            {
                PlayerPrefs.SetInt(TRAINING_PREFS_KEY + i, 0);
            }
            else
            {
                PlayerPrefs.SetInt(TRAINING_PREFS_KEY + i, 1);
            }
        }
    }
}
