/*
 * On Start, logs a promotion logo impression tagged with this object's upper-cased name.
 */
using UnityEngine;

public class LogSamsungImpression : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		string source = this.gameObject.name.ToUpper();
		StatLogger.getInstance().logSamsungImpressionLogo(source);
	}
}
