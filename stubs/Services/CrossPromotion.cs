// Stands in for the cross-promotion SDK (NewCrossPromotion): a plain stand-in; its server cannot be had, so no promotion is ever found.
using System.Collections;
using UnityEngine;

namespace NewCrossPromotion
{
    public class NewCrossPromotionManager : MonoBehaviour
    {
        private static NewCrossPromotionManager instance;

        public static NewCrossPromotionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<NewCrossPromotionManager>();
                    if (instance == null)
                        instance = new GameObject(typeof(NewCrossPromotionManager).Name).AddComponent<NewCrossPromotionManager>();
                }
                return instance;
            }
        }

        // The options are for the promotion server, which is not here.
        public IEnumerator InitNewCrossPromotionManager(bool option1, bool option2, bool option3)
        {
            yield break;
        }

        public IEnumerator ShowVideo(float seconds)
        {
            yield break;
        }
    }

    public class BannerVideoModel
    {
        public string videoPath;
        public string andLink;
        public string iosLink;

        // Nothing is ever downloaded.
        public bool IsDownDone()
        {
            return false;
        }
    }
}
