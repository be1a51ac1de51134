using UnityEngine;
using Promotions;

/// <summary>
/// This controls a simple text mesh that counts down the time until a 
/// promotion expires.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class PromotionTimer : PromotionControlledObject {

    TextMesh textMesh;

    protected override void Init()
    {
        base.Init();

        textMesh = GetComponent<TextMesh>();
    }	
	// Update is called once per frame
	void Update () 
    {
        if (promotionData != null)
        {
            System.TimeSpan timeSpan = promotionData.TimeLeft;
            if (timeSpan.Days > 1)
            {
	            textMesh.text = string.Format("{0:D2} Days", timeSpan.Days);	
            }
            else
	        {
                if (timeSpan < System.TimeSpan.Zero)
                {
                    timeSpan = System.TimeSpan.Zero;
                }

                string hours = string.Format("{0:D2}", timeSpan.Days * 24 + timeSpan.Hours);
                string minutes = string.Format("{0:D2}", timeSpan.Minutes);
                string seconds = string.Format("{0:D2}", timeSpan.Seconds);

                textMesh.text = string.Format("{0}:{1}:{2}", hours, minutes, seconds);
	        }
        }
    }
}
