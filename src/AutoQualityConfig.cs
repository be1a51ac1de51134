/*
 * Adjusts Unity's quality level from the frame rate measured by the FPSCounter base class: one
 * level down below targetFPS, and one level up above upgradeFPSSwitch when upgrades are allowed.
 */
using UnityEngine;

public class AutoQualityConfig : FPSCounter {

    public int targetFPS = 30;
    public bool allowGraphicsUpgrade = true;
    public int upgradeFPSSwitch = 120;
	bool allowAntiAliasChanges = true;
	
	public AutoQualityConfig() : base(){}

	public override void Start() {
		Frequency = 15;
		base.Start ();
	}

	protected override void OnUpdate() {
		base.OnUpdate ();

		if(FramesPerSec < targetFPS) {
			// With the defaults, 30 to 120 fps leaves the level unchanged; the flag is passed as
			// Unity's applyExpensiveChanges argument.
			QualitySettings.DecreaseLevel(AllowAntiAliasChanges);
		} else if(allowGraphicsUpgrade && FramesPerSec > upgradeFPSSwitch) {
			QualitySettings.IncreaseLevel(AllowAntiAliasChanges);
		}
	}

	public bool AllowAntiAliasChanges
	{
		get { return allowAntiAliasChanges; }
		set { allowAntiAliasChanges = value; }
	}
}
