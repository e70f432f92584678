/*
 * Persistent singleton that shows a native three-button review prompt. One button opens a feedback
 * email, one opens the store page for the current platform, and the positive button only closes
 * the alert.
 */
using UnityEngine;

namespace GarmeRen
{
    public class NativeReviewManager : Singleton<NativeReviewManager>
    {
        public string email;
        public string andLink;
        public string iosLink;

        void Awake()
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        public void ShowNativeReview(string reviewTitle, string reviewDesc, string feedback, string review, string close)
        {
            var alert = new PaperPlaneTools.Alert(reviewTitle, reviewDesc)
                .SetNeutralButton(feedback, () => SendEmail())
                .SetNegativeButton(review, () => OpenMarketURL())
                .SetPositiveButton(close, null);
            alert.Show();
        }

        private void OpenMarketURL()
        {
            // Only Android and iPhone have a store link. On any other platform the review button
            // does nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL(andLink);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL(iosLink);
            }
        }

        private void SendEmail()
        {
            string subject = string.Empty;
            string body = string.Empty;

            // Subject and body are empty, so the mail opens addressed to email with blank fields.
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }
    }
}
