/*
 * Moves the paddle sideways by the change in finger x, converted to world units by mainCam, once
 * per frame inside a coroutine. CanMove only blocks movement: lastTouchX still updates, so the
 * paddle does not jump when movement is turned back on. The other methods tween width, fade the
 * sprite and toggle the collider.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour {
    public bool CanMove;
    public float speed;
    public float HoldPosition;
    public Transform AttachPoint;

    float lastTouchX;

    public void StartUpdateCoroutine() {
        StopCoroutine("UpdateCoroutine");
        StartCoroutine("UpdateCoroutine");
    }

    IEnumerator UpdateCoroutine() {
        while (true) {
            // The press frame only records the start point; movement begins on the following held
            // frames.
            if (Input.GetMouseButtonDown(0)) {
                OnButtonDown();
            } else if (Input.GetMouseButton(0)) {
                float touchX = TouchX();
                if (CanMove) {
                    // The move is relative. With speed 1, a finger moving 0.5 right moves the
                    // paddle 0.5 right, and the result is clamped to -HoldPosition..HoldPosition.
                    float x = Mathf.Clamp(transform.position.x + (touchX - lastTouchX) * speed, -HoldPosition, HoldPosition);
                    transform.position = new Vector3(x, transform.position.y, transform.position.z);
                }
                lastTouchX = touchX;
            }
            yield return null;
        }
    }

    // 지금 터치한 곳을 새 드래그 시작점으로
    public void OnButtonDown() {
        lastTouchX = TouchX();
    }

    float TouchX() {
        return StageManager.Instance.mainCam.ScreenToWorldPoint(Input.mousePosition).x;
    }

    public void SetMySize(float size, float time, AnimationCurve curve, float startSize) {
        // Width snaps to startSize before the tween, so each call grows or shrinks from the same
        // start whatever the current width is.
        transform.localScale = new Vector3(startSize, transform.localScale.y, transform.localScale.z);
        transform.DOScaleX(size, time).SetEase(curve);
    }

    public void SetMyFade(bool fadeOut, float time) {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        // Ends any running tween on this renderer so two fades do not fight over alpha.
        render.DOKill();
        render.DOFade(fadeOut ? 0f : 1f, time);
    }

    public void SetMyCollider(bool tru) {
        GetComponent<BoxCollider2D>().enabled = tru;
    }
}
