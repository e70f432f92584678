/*
 * Runs the manager's tip and result feedback animation while the state is active, and stops that
 * coroutine if the FSM leaves the state early.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("QP_InGame")]
    public class FeedbackAction : FsmStateAction
    {
        private Coroutine feedbackRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            feedbackRoutine = StartCoroutine(InGameManager.Instance.PlayFeedbackAnimationRoutine());
        }

        /// <summary>
        /// Stopping here keeps leftover feedback from animating after a transition.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            if (feedbackRoutine != null)
            {
                Debug.Log("Feedback Routine STOP!");
                StopCoroutine(feedbackRoutine);
            }
        }
    }
}
