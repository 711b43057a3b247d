/*
 * On start, adds an automatic top banner through the StartApp wrapper, then shows and loads an ad.
 */
using UnityEngine;

public class StartAppLoader : MonoBehaviour {
	void Start()
	{
		StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.TOP);
		StartApp.StartAppWrapper.showAd();
		StartApp.StartAppWrapper.loadAd();
	}
}
