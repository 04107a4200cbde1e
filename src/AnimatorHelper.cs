/*
 * Forwards an animation event call to whoever subscribed to EndAnimationStepEvent, if anyone.
 */
using UnityEngine;
using System;

public class AnimatorHelper : MonoBehaviour {

    public Action EndAnimationStepEvent;

    public void EndAnimationClip() {
        if(EndAnimationStepEvent != null) {
            EndAnimationStepEvent();
        }
    }
}
