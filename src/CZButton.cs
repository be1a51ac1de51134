/*
 * Base of the game's tk2d buttons: a press of the button becomes OnButtonPressed, whose base logs
 * the press and raises the static CZButtonPressedEvent. The button's own sound is left to the
 * subclasses that want it.
 */
using System;
using UnityEngine;

public class CZButton : tk2dButton
{
    public static event EventHandler<EventArgs> CZButtonPressedEvent;

    public CZButton()
    {
        this.ButtonPressedEvent += source => OnButtonPressed();
    }

    protected virtual void OnButtonPressed()
    {
        if (StatLogger.getInstance() != null)
        {
            StatLogger.getInstance().logButtonPressed(gameObject.name);
        }
        if (CZButtonPressedEvent != null)
        {
            CZButtonPressedEvent(this, EventArgs.Empty);
        }
    }
}
