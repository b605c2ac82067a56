/*
 * Restarts, in a repeating loop, the NGUI tweens on this object that are flagged isNewLoop.
 * Between restarts it waits for the sum of their delays.
 */
using System.Collections;
using UnityEngine;

public class TweenLoop : MonoBehaviour
{
    UITweener[] tweens;
    float mLoopTime = 0;
    Coroutine loopRoutine;

    void Awake()
    {
        tweens = GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].isNewLoop)
            {
                // The sum is taken once here, so later changes to delay are ignored. Example:
                // delays of 0.5 and 1 give a 1.5 second wait.
                mLoopTime += tweens[i].delay;
            }
        }
    }

    void OnEnable()
    {
        loopRoutine = StartCoroutine(YieldLoop(mLoopTime));
    }

    void OnDisable()
    {
        if (loopRoutine != null)
        {
            // Stops the loop so that OnEnable starts a fresh one.
            StopCoroutine(loopRoutine);
            loopRoutine = null;
        }
    }

    IEnumerator YieldLoop(float loopTime)
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(loopTime);
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].isNewLoop)
                {
                    tweens[i].ResetToBeginning(false);
                    tweens[i].Play(true);
                }
            }
        }
    }


}
