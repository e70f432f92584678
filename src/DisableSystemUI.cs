using UnityEngine;

public class DisableSystemUI
{
	public void Run() 
	{
		DisableNavUI();
	}

	public void DisableNavUI()
	{
		#if UNITY_ANDROID
			if(Application.platform == RuntimePlatform.Android)
			{
				using( AndroidJavaClass jc = new AndroidJavaClass("com.velaka.playutils.DisableSystemUi") )
				{
					using(AndroidJavaObject obj = new AndroidJavaObject("com.velaka.playutils.DisableSystemUi"))
					{
						obj.CallStatic("hide");
					}
				}
			}
		#endif
	}
}
