/*
 * Shows a pooled floating score number. Create reuses a deactivated instance from the queue or
 * builds a new object with a tk2dTextMesh. PlayEffect then runs a coroutine that, after a random
 * delay, grows and settles the text, fades it while moving it toward GameRules.score, adds the
 * score to GameRules.SCORE and returns the object to the pool. Colour comes from the chip type:
 * pale by default, saturated when useCorrectColor is set.
 */
using System.Collections.Generic;
using UnityEngine;
using BurgerGameObjects;


class ScoreEffect : MonoBehaviour {

    /// <summary>
    /// Pale colours used by default; the FALLEN set is used when useCorrectColor is true.
    /// </summary>
    public static Color BLUE = new Color(191f/255, 218f/255, 1);
    public static Color RED = new Color(1, 191f/255, 191f/255);
    public static Color GREEN = new Color(196f/255, 1, 191f/255);
    public static Color YELLOW = new Color(1, 240f/255, 191f/255);

    public static Color FALLEN_BLUE = new Color(13f/255, 84f/255, 251f/255);
    public static Color FALLEN_RED = new Color(1, 0, 0);
    public static Color FALLEN_GREEN = new Color(40f/255, 1, 0);
    public static Color FALLEN_YELLOW = new Color(1, 251f/255, 40f/255);

    public static float visibleEffectDuration = 0.5f;
    /// <summary>
    /// Width of the random extra delay added to each effect's timeOffset.
    /// </summary>
    public static float startTimeOffset = 0.3f;

    public Vector3 startPosition;
    public float startTime;

    public float scale = 70;
    public float startScale;

    public bool useCorrectColor = false;

    void Start () {
        if(container == null) {
            container = new GameObject("ScoreEffects");
        }
    }

    public static GameObject container;
    public static Queue<ScoreEffect> effectsPool = new Queue<ScoreEffect>();
    /// <summary>
    /// A pooled effect keeps its last parent, the container, until the caller changes it.
    /// </summary>
    public static ScoreEffect Create() {
        if(effectsPool.Count > 0) {
            ScoreEffect effect = effectsPool.Dequeue().GetComponent<ScoreEffect>();
            effect.gameObject.SetActive(true);
            return effect;
        }
        GameObject go = new GameObject("score...");
        ScoreEffect eff = go.AddComponent<ScoreEffect>();
        go.AddComponent<tk2dTextMesh>();
        return eff;
    }
    /// <summary>
    /// Resetting useCorrectColor makes a reused effect default to the pale colours.
    /// </summary>
    public static void ToPool(ScoreEffect effect) {
        effect.useCorrectColor = false;
        effect.transform.parent = container.transform;
        effect.gameObject.SetActive(false);
        effectsPool.Enqueue(effect);
    }

    public void PlayEffect(int score, ColorBurger.ObjectType color, float timeOffset) {
        StartCoroutine(StartEffect(score, color, timeOffset));
    }

    /// <summary>
    /// The delay is uniform in [timeOffset, timeOffset + 0.3]. Each scale loop runs 11 steps of at
    /// least 0.01 s with t = elapsed / 0.1, so t passes 1: the text lands on 84 (1.2 × 70), then
    /// back on 70. The fade runs 51 steps, with alpha falling from 1 to 0 in steps of 1/50, while
    /// the position lerps over 0.5 s. The score is added only after the fade.
    /// </summary>
    public System.Collections.IEnumerator StartEffect(int score, ColorBurger.ObjectType chipColor, float timeOffset) {
        yield return new WaitForSeconds(UnityEngine.Random.Range(timeOffset, timeOffset + startTimeOffset));
        tk2dTextMesh textMesh = ShowText(score, chipColor);

        startTime = Time.time;
        for(int i = 10; i >= 0; i--) {
            textMesh.scale = Vector3.Lerp(
            new Vector3(startScale,startScale,startScale),
             new Vector3(scale*1.2f,scale*1.2f,scale*1.2f), 
            (Time.time - startTime)/(visibleEffectDuration/5));
            yield return new WaitForSeconds(0.01f);
        }

        startTime = Time.time;
        for(int i = 10; i >= 0; i--) {
            textMesh.scale = Vector3.Lerp(
            new Vector3(scale*1.2f,scale*1.2f,scale*1.2f),
             new Vector3(scale,scale,scale), 
            (Time.time - startTime)/(visibleEffectDuration/5));
            yield return new WaitForSeconds(0.01f);
        }

        startTime = Time.time;

        for(int i = 50; i >= 0; i--) {
            Color color = textMesh.color;
            color.a = 1.0f*i/50;
            textMesh.color = color;
            transform.position = Vector3.Lerp(startPosition, GameRules.score.transform.position + new Vector3(0,0,5), (Time.time - startTime)/visibleEffectDuration);
            yield return new WaitForSeconds(0.01f);
        }
        GameRules.SCORE += score;
        GameRules.UpdateUI();
        ToPool(this);

        yield return null;
    }

    /// <summary>
    /// The 100 scale set here is overwritten by the grow loop. startPosition is captured here,
    /// after the delay, as the start of the move.
    /// </summary>
    private tk2dTextMesh ShowText(int score, ColorBurger.ObjectType color) {
        Color correctColor = useCorrectColor ? GetCorrectBlowColor(color) : GetCorrectColor(color);
        tk2dTextMesh textMesh = gameObject.GetComponent<tk2dTextMesh>();
        textMesh.font = GameRules.score.font;
        textMesh.scale = new Vector3(100,100,100);
        textMesh.anchor = TextAnchor.MiddleCenter;
        textMesh.Spacing = 0;
        textMesh.text = score.ToString();
        textMesh.color = correctColor;
        textMesh.Commit();

        startPosition = transform.position;

        return textMesh;
    }

    /// <summary>
    /// Unlisted types fall back to white, as they do in GetCorrectBlowColor.
    /// </summary>
    public static Color GetCorrectColor(ColorBurger.ObjectType burgerColor) {
        switch(burgerColor) {
            case ColorBurger.ObjectType.BLUE: return BLUE;
            case ColorBurger.ObjectType.GREEN: return GREEN;
            case ColorBurger.ObjectType.RED: return RED;
            case ColorBurger.ObjectType.YELLOW: return YELLOW;
            default: return Color.white;
        }
    }
    public static Color GetCorrectBlowColor(ColorBurger.ObjectType burgerColor) {
        switch(burgerColor) {
            case ColorBurger.ObjectType.BLUE: return FALLEN_BLUE;
            case ColorBurger.ObjectType.GREEN: return FALLEN_GREEN;
            case ColorBurger.ObjectType.RED: return FALLEN_RED;
            case ColorBurger.ObjectType.YELLOW: return FALLEN_YELLOW;
            default: return Color.white;
        }
    }
}
