/*
 * Entered on a correct-answer state, it starts the manager's shared end animation, which sends
 * FINISHED to the FSM when done.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("QP_InGame")]
    public class CorrectEffectAction : FsmStateAction
    {
        public override void OnEnter()
        {
            base.OnEnter();

            StartCoroutine(InGameManager.Instance.PlayEndAnimationRoutine());
        }
    }
}
