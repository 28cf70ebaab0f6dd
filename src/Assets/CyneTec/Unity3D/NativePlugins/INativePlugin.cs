/*
 * Declares the platform services a native plugin must provide: vibration, store pages and app
 * launching, installed-app checks, country and language queries, subscription, promo-code and
 * purchase actions, and free space.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NativePlugins {
	public interface INativePlugin {
		void Vibrate(long milliseconds);
		void RateThisApp();
		void RunOtherApp(string appId);
		void ShowOtherApp(string appId);
		void ShowPublisherApps();
		void ShowPublisherApps(string publisherName);
		uint CountInstalledApps(IEnumerable<string> appIds);
		bool IsAppInstalled(string appId);
		string Country();
		string Language();
		void CheckSubscriptionStatus();
		bool IsActivatedByPromoCode();
		void ShowPromoCodeActivationDialog();
		void BuyFullVersion();
		int FreeSpace();
	}
}
