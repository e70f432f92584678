/*
 * On entering, it loads and lays out the current quiz, then runs the stage intro and the start
 * animation one after the other. It finishes the state only when both have completed, so the FSM
 * cannot move on mid-animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("QP_InGame")]
    public class EnterQuizAction : FsmStateAction
    {
        private Coroutine enterQuizAnimation;

        public override void OnEnter()
        {
            base.OnEnter();
            InGameManager.Instance.InitAndStartGame();

            if (enterQuizAnimation != null)
            {
                StopCoroutine(enterQuizAnimation);
            }
            
            StartCoroutine(EnterQuizAnimation());
        }

        private IEnumerator EnterQuizAnimation()
        {
            yield return InGameManager.Instance.ShowCurrStageAnimation();
            yield return InGameManager.Instance.PlayStartAnimationRoutine();

            Finish();
        }
    }
}
