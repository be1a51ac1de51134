/*
 * Native MediaBrix bridge: initialize it with a URL, app ID and handler name, or with a
 * three-string Tuple. Ads are loaded and shown by target, with a map of variables passed on load,
 * and the API can be paused, resumed or destroyed.
 */
using System.Collections.Generic;
using DaltaRa.Unity;

namespace DaltaRa.Ads.MediaBrix
{
	public interface INativeMediaBrix
	{
		void InitializeAPI(string url, string appId, string handlerName);

		void InitializeAPIProcessor(Tuple<string, string, string> initVars);

		void LoadAd(string target, Dictionary<string, string> mbrixVars);

		void ShowAd(string target);

		void PauseAPI();

		void ResumeAPI();

		void DestroyAPI();
	}
}
