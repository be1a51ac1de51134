using UnityEngine;

public class SignalStepEndButton : CZButton
{
    protected override void OnButtonPressed()
    {
		ColorZenGameEngine.Instance.SequenceStateMachine.signalStepEnd( null );
    }
}
