using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("QP_InGame")]
    public class FeedbackAction : FsmStateAction
    {
        /// <summary>
        /// Never assigned, so the stop in OnExit does not run and the feedback coroutine is not
        /// stopped on exit.
        /// </summary>
        private Coroutine feedbackRoutine;

        public override void OnEnter()
        {
            base.OnEnter();

            StartCoroutine(InGameManager.Instance.PlayFeedbackAnimationRoutine());
        }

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
