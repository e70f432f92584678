/*
 * A rewarded-ad button that greys itself out while the ad quota is used up and shows the time left
 * until it reopens. On first enable it registers with AdManager, which later toggles it through
 * ButtonEnable. While it is disabled, Update refreshes the countdown text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarmeRen
{
    [RequireComponent(typeof(Button))]
    public class CoolTimeButton : MonoBehaviour, AdTimeListener
    {
        [SerializeField] private GameObject[] oriGameObjs;
        [SerializeField] private Color cooltimeBGColor;
        [SerializeField] private Color coolTimeTextColor;
        [SerializeField] private Image buttonBG;
        [SerializeField] private Text coolTimeText;

        private Button button;
        private Color oriBGColor;
        private bool canShowAd;
        private string oriText;
        private bool isInit;

        private void Awake()
        {
            button = GetComponent<Button>();
        }

        public virtual void InitCoolTimeButton()
        {
            AdManager.Instance.adTimeButtonList.Add(this);
            canShowAd = AdManager.Instance.CanShowAdVideo();

            coolTimeText.color = coolTimeTextColor;
            // The original background colour is captured before ButtonEnable runs, because
            // starting disabled would overwrite buttonBG.color with the cool-down colour.
            oriBGColor = buttonBG.color;

            ButtonEnable(canShowAd);
            isInit = true;
        }

        private void OnEnable()
        {
            // Initialisation runs only on the first enable, so enabling again does not add this
            // button to AdManager's list a second time.
            if (isInit)
                return;

            InitCoolTimeButton();
        }

        void Update()
        {
            if (!isInit)
                return;

            if (!canShowAd)
            {
                coolTimeText.text = AdManager.Instance.GetDiffResetTime();
            }
        }

        public virtual void ButtonEnable(bool enable)
        {
            canShowAd = enable;
            button.interactable = enable;
            OriGameObjs(enable);
            coolTimeText.gameObject.SetActive(!enable);

            if (enable)
            {
                buttonBG.color = oriBGColor;
            }
            else
            {
                buttonBG.color = cooltimeBGColor;
            }
        }

        private void OriGameObjs(bool enable)
        {
            for (int iter = 0; iter < oriGameObjs.Length; iter++)
            {
                oriGameObjs[iter].SetActive(enable);
            }
        }
    }
}
