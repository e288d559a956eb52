/*
 * Per-level training data that Training loads into its queues in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainingMap : MonoBehaviour
{
    public List<ClickableByTraining> clickableByTraningObjects;
    public List<TrainingEventInvoker> invokers;
    public List<BoxCollider> replacedBoxColliders;
}
