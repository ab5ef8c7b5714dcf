/*
 * Tracks a single-tier achievement for owning every plane. TrackAchieve needs Init first to supply
 * the menu manager. It loads the saved flag on its first call and skips all checks once the flag
 * is set. FinalCount runs outside the TwistedWay scene, and only after a successful check does it
 * save the flag and set the result to 1.
 */
using UnityEngine;
using TMPro;
using System;

public class Aviator : Achievement {

  private MenuManager menuManager_Script;
	private int passedAchieve;
  public bool isAchieved;
  private bool _achieved, once = true;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[1];
        _spriteAchieve[0] = sprite[11];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {1};
  protected override int[] records { get { return _records; }}

  public void Init(MenuManager menuManager_Script){
    this.menuManager_Script = menuManager_Script;
  }
	public void TrackAchieve(){
    // store achievement prefs
    if(once){
      // The stored int is read only on the first call, and any non-zero value counts as achieved.
      _achieved = Convert.ToBoolean(PlayerPrefs.GetInt("Aviator", 0));
      isAchieved = _achieved;
      once = false;
    }
    if(isAchieved){
      return;
    }
		// check whether every plane is bought
		for(int i = 0; i < menuManager_Script.boughtPlane.Count; i++){

			if(menuManager_Script.boughtPlane[i] == false){
				_achieved = false;
				break;
			}else if(menuManager_Script.boughtPlane.Count - 1 == i){
				_achieved = true;
        isAchieved = _achieved;
			}
		}
	}

  protected override int result {
    get {
      return passedAchieve;
    }
  }

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "AVIATOR";
		}
  }

	public override void FinalCount(){

    // This check is the reverse of the other achievements: this one is evaluated in every scene
    // except TwistedWay.
    if(scene.name == "TwistedWay")return;
		if(_achieved){
      _achieved = SavePassedAchievement(1);
		  PlayerPrefs.SetInt("Aviator", 1);
      passedAchieve = 1;
		}
	}
}
