using UnityEngine;
using DG;
using DG.Tweening;

public class ButtonPressScale : MonoBehaviour {
    private Vector3 From;
    private Vector3 To;
    void OnEnable() {
        // The starting scale is read on every enable, so a press uses the current size.
        From = GetComponent<RectTransform>().localScale;
        // A press shrinks the button to 90%, e.g. 1.0 to 0.9.
        To = From * 0.9f;
    }
    public void OnMouseDown() {
        // The z scale is set to 0 on both press and release.
        GetComponent<RectTransform>().DOScale(new Vector3(To.x, To.y, 0), .5f).SetEase(Ease.InExpo);
    }
    public void OnMouseUp() {
        // A quick click must not leave the press tween running past the release.
        GetComponent<RectTransform>().DOKill();
        GetComponent<RectTransform>().DOScale(new Vector3(From.x, From.y, 0), .3f).SetEase(Ease.InExpo);
    }    
}
