/*
 * Opens an Android email composer to the support address, with the subject stamped with a support
 * ID. The ID joins the platform id, device identifier and unique game identifier with double bars.
 */
using System;
using UnityEngine;

public class CZSupportEmailButton : CZButton
{
    private const string supportEmailTitle = "Color Zen Support Email : #CUSTOMER_SUPPORT_ID#";
    //Use this to replace values in support details.
    private const string supportIdValue = "#CUSTOMER_SUPPORT_ID#";
    private const string prepopulatedText = "Please add your support message here: ";
    private const string toEmailAddress = "support@colorzen.example";

    protected override void OnButtonPressed()
    {
        base.OnButtonPressed();

        string title = supportEmailTitle;
        string invitationBody = prepopulatedText;

        int platformId = PackSyncServiceCall.GetPlatformId();
        // For example platform 2, device abc and game id xyz give 2||abc||xyz.
        string supportId = platformId + "||" + NativeUtils.GetDeviceIdentifier() + "||" + PlayerDataManager.GetUniqueGameIdentifier();

        title = title.Replace(supportIdValue, supportId);
        // The body template holds no placeholder, so the body stays the prepopulated prompt.
        invitationBody = invitationBody.Replace(supportIdValue, supportId);

        EtceteraAndroid.showEmailComposer(toEmailAddress, title, invitationBody, false);  // use false for text, true for HTML
    }
}
