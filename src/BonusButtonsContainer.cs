/*
 * Shows only the bonus buttons whose list indices appear in the given id array, hides the rest,
 * and stacks the visible ones vertically.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusButtonsContainer : MonoBehaviour
{
    public List<BonusButton> bonusButtons;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateButtons(int[] ids)
    {
        // A null array is treated as empty, which hides every button.
        if (ids == null)
        {
            ids = new int[0];
        }

        List<BonusButton> activatedButtons = new List<BonusButton> ();

        for (int i = 0; i < bonusButtons.Count; i++)
        {
            // Ids are matched against list positions, not bonus types. Ids outside the list range
            // match nothing, and duplicate ids add a button twice without changing the result.
            for (int j = 0; j < ids.Length; j++)
            {
                if (i == ids[j])
                {
                    activatedButtons.Add(bonusButtons[i]);
                }
            }
        }

        foreach (var button in bonusButtons)
        {
            if (!activatedButtons.Contains(button))
            {
                button.gameObject.SetActive(false);
            }
            else
            {
                button.gameObject.SetActive(true);
            }
        }

        RegroupButtons();
    }

    public void RegroupButtons()
    {
        // Visible buttons are placed from y 50 in 90-unit steps, in list order; e.g. visible
        // buttons at indices 0 and 2 land at 50 and 140. Their x and z are kept.
        float yPos = 50f;
        foreach (var b in bonusButtons)
        {
            if (b.gameObject.activeSelf)
            {
                b.transform.localPosition = new Vector3(b.transform.localPosition.x, yPos, b.transform.localPosition.z);
                yPos += 90;
            }
        }
    }
}
