/*
 * Button that sets the cached unlock-all-levels flag when pressed.
 */
using UnityEngine;

public class tk2dTempUnlockAllButton : MonoBehaviour {
  
  void Awake() {

  }

  void Start () {
    // Only the mesh is hidden when the flag is already set at start; the object stays active.
    if (CachedDataManager.TempUnlockAllLevels) {
      this.gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
  }



  void OnDestroy() {
  
  }

  public virtual void onButtonDown () {
    CachedDataManager.TempUnlockAllLevels = true;
  }

}
