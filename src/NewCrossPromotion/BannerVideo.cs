/*
 * Cross-promotion banner that plays a video from a BannerVideoModel and opens a store link when
 * pressed. BindResources hides the panel, points the VideoPlayer at the model's path and starts
 * preparing. PlayVideo then reveals the panel and plays once preparation is done, either waiting
 * for it or giving up at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace NewCrossPromotion
{
    public class BannerVideo : MonoBehaviour
    {
        [SerializeField]
        private RawImage _rawImage;
        [SerializeField]
        private VideoPlayer _videoPlayer;
        [SerializeField]
        private CanvasGroup _group;

        private BannerVideoModel _model;
        /// <summary>
        /// Cached so the polling loop in PlayVideo reuses a single one-second wait object.
        /// </summary>
        private WaitForSeconds _waitForSeconds = new WaitForSeconds(1f);

        private bool IsCanShow
        {
            get
            {
                return _model != null && _model.IsDownDone();
            }
        }

        public IEnumerator PlayVideo(bool isShowNow)
        {
            if (!IsCanShow)
                yield break;

            SetCanavsGroup(false);
            if (isShowNow) //채널에 바인드 되면서 바로 보여주기
            {
                // Polls once per second until the player is prepared, and the panel stays hidden
                // meanwhile.
                while (!_videoPlayer.isPrepared) //비디오가 로떠될 때
                {
                    Debug.Log("IS PREARED: " + _videoPlayer.isPrepared);
                    yield return _waitForSeconds;
                }
            }
            else
            {
                // If the video is not prepared yet, this returns with the panel hidden, and a
                // later call has to try again.
                if (!(_videoPlayer.isPrepared))
                    yield break;
            }

            SetCanavsGroup(true);
            _rawImage.texture = _videoPlayer.texture;
            _videoPlayer.Play();
        }

        public void BindResources(BannerVideoModel bannerVideoModel, bool videoShowNow)
        {
            SetCanavsGroup(false);

            _model = bannerVideoModel;
            _videoPlayer.url = bannerVideoModel.videoPath;
            _videoPlayer.Prepare();

            if(videoShowNow)
                StartCoroutine(PlayVideo(true));
        }

        public void OnPressedBannerVideo()
        {
            if (!IsCanShow)
                return;

            Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? _model.iosLink : _model.andLink);
        }

        private void SetCanavsGroup(bool isActive)
        {
            // Alpha, interactable and blocksRaycasts change together, so a hidden banner cannot be
            // clicked.
            _group.alpha = isActive ? 1 : 0;
            _group.interactable = isActive;
            _group.blocksRaycasts = isActive;
        }

        public void HideAndPauseVideo()
        {
            SetCanavsGroup(false);
            _videoPlayer.Pause();
        }
    }
}
