/*
 * Handles presses on the gun. A press starts aiming, dragging the pointer off the gun's collider
 * cancels, and a release fires the cannon.
 */
using UnityEngine;

public class Gun : MonoBehaviour {
    private bool isDown;

    private void OnMouseDown() {
        // While the level overview runs, a tap only speeds it up by half; for example, 800 becomes
        // 1200. Taps stop raising the speed once it reaches 1000.
        if (GameController.isLevelOverViewing) {
            if (GameController.overviewSpeed < 1000) {
                GameController.overviewSpeed *= 1.5f;
            }
            return;
        }

        if (Cannon.shootBlocked || GameRules.win || GameRules.lose) return;
        Cannon.move = true;
        isDown = true;
        GameRules.instance.krepaAnimator.Play("Pool");
    }
    
    private void Update() {
        if (isDown) {
            Vector3 mprotate= Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mprotate = new Vector3(mprotate.x, mprotate.y, GetComponent<BoxCollider>().center.z);
            // Leaving the collider while pressed cancels the aim and clears isDown, so OnMouseUp
            // will not shoot.
            if (!collider.bounds.Contains(mprotate)) {
                GameRules.instance.krepaAnimator.Paused = false;
                GameRules.instance.krepaAnimator.Play("Pool_R");
                Cannon.instance.RotateVertical();
                Cannon.move = false;
                isDown = false;
            }
        }
    }

    private void OnMouseUp() {
        if (Cannon.shootBlocked || GameRules.win || GameRules.lose) return;
        if (Cannon.move && isDown) {           
            isDown = false;
            Cannon.instance.Shoot();
            Cannon.move = false;
            Training.instance.OnTrainingActionComplete(gameObject);
        }
    }
}
