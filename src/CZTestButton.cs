using UnityEngine;

/// <summary>
/// Doesn't do anything just used for testing. But could be useful.
/// </summary>
public class CZTestButton : CZButton
{
    protected override void OnButtonPressed()
    {
        base.OnButtonPressed();
    }
}
