/*
 * Entered on a wrong-answer or time-out state, it runs the same end animation as the correct path,
 * which branches on the stored end type.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("QP_InGame")]
    public class IncorrectEffectAction : FsmStateAction
    {
        public override void OnEnter()
        {
            base.OnEnter();

            StartCoroutine(InGameManager.Instance.PlayEndAnimationRoutine());
        }
    }
}
