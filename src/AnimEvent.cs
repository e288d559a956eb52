/*
 * Handles the key-and-lock sequence of a level. NonActive ends one failed key attempt, and when no
 * attempts remain it ends training, hides the keys menu and, 0.3 s later, opens the store popup
 * for the right key. comp routes the popup result to IvokeClose or IvokeBuy after another 0.3 s.
 * RightKey closes the lock, resets the key and opens the win menu. ChangeLock shows the open lock.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour
{
    public Transform key;
    public Transform downPartOfKey;
    public Transform upperPartOfKey;
    public Transform tLock;
    public Transform light;

    public void NonActive()
    {
        // Both training hooks run before the object is deactivated; each one acts only if this
        // object is the focused training clickable or invoker.
        Training.instance.OnTrainingActionComplete(gameObject);
        Training.instance.OnInvokerActivated(gameObject);
        gameObject.SetActive(false);
        // Both key halves return to zero rotation, so the next attempt starts from the rest pose.
        downPartOfKey.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
        upperPartOfKey.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
        KeysMenu.touch = true;

        // Zero attempts left means the player failed. Invoke finds InvokeShow by its name string,
        // so renaming that method stops the popup without an error.
        if (KeysMenu.countAttempts == 0)
        {
            GA.API.Design.NewEvent("BadkeyLvl:" + GameRules.level.number, 1);
            Training.instance.OnTrainingEnd();
            KeyController.Instance.NonActiveKeysMenu();
            Invoke("InvokeShow", 0.3f);
        }
    }

    public void InvokeShow()
    {
        StorePopUp.instance.Show(StorePopUp.Purchase.rightKey, comp);
    }

    /// <summary>
    /// Store popup callback, where b is true when the purchase went through. Either way the
    /// reaction is delayed 0.3 s by name-based Invoke.
    /// </summary>
    private void comp(bool b, StorePopUp.Purchase? bonus)
    {
        if (!b)
        {
            Invoke("IvokeClose", 0.3f);
        }
        else
        {
            Invoke("IvokeBuy", 0.3f);
        }
    }

    public void IvokeClose()
    {
        print("close");
    }

    public void IvokeBuy()
    {
        WinMenu.Instance.SetActiveMenu();
    }

    public void RightKey()
    {
        print("end tr");
        Training.instance.OnTrainingEnd();
        tLock.GetComponent<tk2dSprite>().SetSprite("lock-locked");
        light.gameObject.SetActive(false);
        gameObject.SetActive(false);
        // Restores unit scale so the key shows at normal size when it is reactivated.
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        KeyController.Instance.NonActiveKeysMenu();
        WinMenu.Instance.SetActiveMenu();
    }

    public void ChangeLock()
    {
        tLock.GetComponent<tk2dSprite>().SetSprite("lock-open");
        light.gameObject.SetActive(true);
    }

    public void StartAnim()
    {
    }

    public void BrokenSound()
    {
        SoundManager.SetSound((int)BurgerGameSounds.LockOpen, false);
        SoundManager.SetSound((int)BurgerGameSounds.LockBreak, false);
    }

    public void RightKeySound()
    {
        SoundManager.SetSound((int)BurgerGameSounds.KeyOpen, false);
        SoundManager.SetSound((int)BurgerGameSounds.KeyOptionalRelease, false);
    }
}
