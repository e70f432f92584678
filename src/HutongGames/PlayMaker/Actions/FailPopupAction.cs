/*
 * Entered when a quiz is lost, it opens the retry popup and leaves the state unfinished.
 */
using UnityEngine;

using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("QP_InGame")]
    public class FailPopupAction : FsmStateAction
    {
        public override void OnEnter()
        {
            base.OnEnter();

            PopupManager.Instance.ShowPopup(PopupType.RetryPopup);
        }
    }
}
