/*
 * Training step trigger. When the focused invoker fires, it moves focus to the next invoker and
 * points the pointer at the current clickable.
 */
using UnityEngine;

public class TrainingEventInvoker : MonoBehaviour
{
    public bool IsFocused()
    {
        return this == Training.instance.currentInvoker;
    }

    private void NextInvoker()
    {
        Training.instance.FocusNextInvoker();
    }

    public void InvokeEvent()
    {
        NextInvoker();
        Training.instance.InvokeFocused();
    }
}
