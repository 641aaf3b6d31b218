/*
 * Callbacks for touch, drag and long-press gestures, each given a Ray, plus a mouse-wheel value.
 */
using UnityEngine;

public interface MobileRTSCamListner
{
    void OnTouchDown(Ray ray);
    void OnTouchUp(Ray ray);
    void OnTouch(Ray ray);
    void OnDragStart(Ray ray);
    void OnDragEnd(Ray ray);
    void OnDrag(Ray ray);
    void OnLongPress(Ray ray);
    void OnMouseWheel(float fValue);
}
