/*
 * Animates a transform's scale in from MinScale to full size or out to MinScale in steps every
 * 0.02 seconds, then runs an optional callback. Init picks the direction, plays a sound, shows or
 * hides a dark backdrop and starts the ChangeScale coroutine.
 */
using UnityEngine;
using System.Collections;

public class BrameroScale : MonoBehaviour {

    public delegate void CallBack();
    private CallBack cb;
    public Vector3 MinScale = new Vector3(0.1f, 0.1f, 0.1f);
    private Vector3 MaxScale;
    private Transform t;
    private float SteepAdd = 1.3f;
    private float SteepNotAdd = 0.7f;
    public float BlackZ;
    bool Add;
    Vector3 tempLocalScale;


    public void Init(bool _add, CallBack _CallBack, float _BlackZ, Transform tBlack, Vector3 _MaxScale)
    {
        MaxScale = _MaxScale;
        Init(_add, _CallBack, _BlackZ, tBlack);
    }

    public void Init(bool _add, CallBack _CallBack = null, float _BlackZ = 0, Transform tBlack = null)
    {
        BlackZ = _BlackZ;
        cb = _CallBack;
        Add = _add;
        if (t == null)
        {
            t = transform;
        }
        // Full size comes from the current scale at the first Init unless the five-argument
        // overload set one; after that it stays fixed.
        if (MaxScale == Vector3.zero)
        {
            MaxScale = t.localScale;
        }
        if (_add)
        {
            SoundManager.SetSound(27, false);
            t.localScale = MinScale;
            if (tBlack != null)
            {
                tBlack.gameObject.SetActive(true);
                StaticMethods.myThis.BlackOn(true);
                // Places the backdrop at the window's position pushed back by BlackZ on z.
                Vector3 v3 = t.position;
                v3.z += BlackZ;
                tBlack.position = v3;
            }


        }
        else
        {
            SoundManager.SetSound(28, false);
            t.localScale = MaxScale;
            if (tBlack != null)
            {
                tBlack.gameObject.SetActive(false);
                StaticMethods.myThis.BlackOn(false);
            }
        }
        tempLocalScale = t.localScale;
        StartCoroutine(ChangeScale());
    }

    IEnumerator ChangeScale()
    {
        if (Add)
        {
            // Only x is compared; each step multiplies by 1.3 and clamps at full size. From 0.1 to
            // 1 this takes 9 steps: 0.1 times 1.3 to the 8th is about 0.82, and the next step
            // would pass 1, so it clamps.
            while (t.localScale.x < MaxScale.x)
            {
                if (tempLocalScale.x * SteepAdd > MaxScale.x)
                {
                    tempLocalScale = MaxScale;
                }
                else
                {
                    tempLocalScale *= SteepAdd;
                }
                t.localScale = tempLocalScale;

                yield return new WaitForSeconds(0.02f);
            }
            t.localScale = MaxScale;
            if (cb != null)
            {
                cb.Invoke();
            }
        }
        else
        {
            // Shrinks by 0.7 per step and clamps at MinScale; from 1 to 0.1 takes 7 steps, since
            // 0.7 to the 6th is about 0.118.
            while (t.localScale.x > MinScale.x)
            {
                if (tempLocalScale.x * SteepNotAdd < MinScale.x)
                {
                    tempLocalScale = MinScale;
                }
                else
                {
                    tempLocalScale *= SteepNotAdd;
                }
                t.localScale = tempLocalScale;

                yield return new WaitForSeconds(0.02f);
            }
            t.localScale = MinScale;
            if (cb != null)
            {
                cb.Invoke();
            }
        }

    }
}
