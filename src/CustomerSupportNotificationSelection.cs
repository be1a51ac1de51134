/*
 * Shows one of three restore notifications after a customer-support restore and writes the
 * restored skip count into its localized text. setRestoreTypeAndSkipsAmount builds a restore type
 * by adding the levels and skips flags. activateNotificationDisplay then picks the matching
 * object, stores it in currentNotification and activates it. updateSkipsRestoredAmountText
 * searches that stored object for the text to update, so it has to run after activation.
 */
using UnityEngine;

public class CustomerSupportNotificationSelection : MonoBehaviour
{
    /// <summary>
    /// These values add up: levels (1) plus skips (2) gives 3, the combined case.
    /// </summary>
    private const int RESTORE_TYPE_NONE = 0;
    private const int RESTORE_TYPE_LEVELS = 1;
    private const int RESTORE_TYPE_SKIPS = 2;
    private const int RESTORE_TYPE_LEVELS_AND_SKIPS = 3;

    public GameObject notificationLevelsRestored;
    public GameObject notificationSkipsRestored;
    public GameObject notificationLevelsAndSkipsRestored;
    public string stringIDOfSkipsAmountText;

    private GameObject currentNotification;

    private int restoreType = -1;
    private int skipRestoreAmount = -1;

    void Start()
    {
    
    }
    
    public void setRestoreTypeAndSkipsAmount(bool givingLevels, int skipsAmount)
    {
        // Reset to zero before adding flags so a repeated call starts fresh; for example,
        // givingLevels true with 5 skips gives 0 + 1 + 2 = 3.
        restoreType = RESTORE_TYPE_NONE;

        skipRestoreAmount = skipsAmount;
    
        if (givingLevels)
        {
            restoreType += RESTORE_TYPE_LEVELS;
        }

        // A skip count of zero or less counts as no skips restored.
        if (skipRestoreAmount > 0)
        {
            restoreType += RESTORE_TYPE_SKIPS;
        }

        activateNotificationDisplay();

        updateSkipsRestoredAmountText();
    }

    private void activateNotificationDisplay()
    {
        switch (restoreType)
        {
            case RESTORE_TYPE_LEVELS:
                currentNotification = notificationLevelsRestored;
                break;
            case RESTORE_TYPE_SKIPS:
                currentNotification = notificationSkipsRestored;
                break;
            case RESTORE_TYPE_LEVELS_AND_SKIPS:
                currentNotification = notificationLevelsAndSkipsRestored;
                break;
            // Type 0 lands here, when there are neither levels nor a positive skip count, and
            // currentNotification keeps whatever value it had before.
            default:
                DaltaRa.Diagnostics.DebugUtils.LogError("Could not determine appropriate type for customer support notification");
                break;
        }

        if (currentNotification)
        {
            currentNotification.SetActive(true);
        }
    }

    private void updateSkipsRestoredAmountText()
    {
        // The search includes inactive children, and ids are matched case-insensitively.
        if (stringIDOfSkipsAmountText != string.Empty && currentNotification)
        {
            Component[] localizableElements = currentNotification.GetComponentsInChildren(typeof(LocalizableText), true);

            foreach (LocalizableText localizable in localizableElements)
            {
                if (localizable.stringId.ToLower().Equals(stringIDOfSkipsAmountText.ToLower()))
                {
                    localizable.updateReplacementValueForText(skipRestoreAmount.ToString());
                }
            }
        }
    }
}
