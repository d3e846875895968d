/*
 * Backs the quit panel. Confirming exits the Android SDK and quits the app. Declining destroys the
 * panel and asks AndroidElvolioSDK to log in again when isLogin is false.
 */
using UnityEngine;

public class UIAndroidQuit : MonoBehaviour {

	public UILabel tipInfo ;
	void Awake(){
	}

	public  void ShowTipInfo(string info){
		tipInfo.text=info ;
	}
    
	private void ClickYesButton(){

        AndroidElvolioSDK.Instance.ExitSDK();
		QuitApp() ;
	}

	private void QuitApp(){
		Application.Quit() ;
	}

	public void ClickNoButton(){
		DestroyObject(gameObject) ;
        if (!AndroidElvolioSDK.Instance.isLogin)
        {
            AndroidElvolioSDK.Instance.Login();
        }
	}
}
