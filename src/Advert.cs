/*
 * Shows rewarded video ads through Unity Ads and sends a completed view back to a sibling
 * component on the same game object. showAd reports to Controller.adFinished and showAdForCoins
 * reports to Shop.adFinished. Both check readiness first, so a call made while no ad is loaded
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class Advert : MonoBehaviour {

    public bool  isReady(){     
		if(Advertisement.IsReady()){
			return true;
		}else{
			 return false;
		}	   		   		   
	}

	public void showAd(){
		 if (Advertisement.IsReady()){
            Advertisement.Show("rewardedVideo", new ShowOptions(){resultCallback = HandleResult});
        }
	}

  /// <summary>
  /// The ads service calls this after the video closes. Only a Finished result reaches the
  /// Controller. Skipped and Failed results just print to the console.
  /// </summary>
  private void HandleResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:                       
                Controller player = this.GetComponent<Controller>();
                player.adFinished();
                break;
            case ShowResult.Skipped:
                print ("Skipped");
                break;
            case ShowResult.Failed:
                print("Failed");
                break;
        }
    }


	   public void showAdForCoins(){
		 if (Advertisement.IsReady()){
            Advertisement.Show("rewardedVideo", new ShowOptions(){resultCallback = HandleResultForCoins});
        }
	}

  private void HandleResultForCoins(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:                       
                Shop shop = this.GetComponent<Shop>();
                shop.adFinished();
                break;
            case ShowResult.Skipped:
                print ("Skipped");
                break;
            case ShowResult.Failed:
                print("Failed");
                break;
        }
    }
}
