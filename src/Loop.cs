/*
 * Counts how many times the player's plane rolls past a rotation threshold during a run, and keeps
 * the best run's count. TrackAchieve is meant to be called repeatedly after Init supplies the
 * player. It adds one loop each time the rotation crosses the threshold. FinalCount, only in the
 * TwistedWay scene, saves a new best and unlocks the highest tier it reaches.
 */
using UnityEngine;
using TMPro;

public class Loop : Achievement {

  private Player player_Script;
	private float currentRot;
	private int loops;
  /// <summary>
  /// Arms the counter, so a rotation that stays past the threshold over several calls counts only
  /// once.
  /// </summary>
  private bool atOnce = true;
  private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[4];
        _spriteAchieve[0] = sprite[24];
        _spriteAchieve[1] = sprite[25];
        _spriteAchieve[2] = sprite[26];
        _spriteAchieve[3] = sprite[27];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {5, 10, 15, 20};
  protected override int[] records { get { return _records; }}

	protected override int result {
		get {
			return loops;
		}
	}

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "LOOP" + "\n" + "x" + loops;
		}
  }
  public void Init(Player sc){
    this.player_Script = sc;
  }
  public void TrackAchieve(){
		if(player_Script == null) return;
		GameObject pl = player_Script.gameObject;
		// This is the z component of the rotation quaternion, not an angle in degrees.
		currentRot = pl.transform.rotation.z;
		if(currentRot > 0.7f || currentRot < -0.7f){
			if(atOnce){
				// count a loop once the rotation passes the threshold
				loops ++;
				atOnce = false;
			}
		}else{
      // allow counting again once the rotation is back
			atOnce = true;
		}
	}
	public override void FinalCount(){
    if(scene.name != "TwistedWay") return;
		int lastLoops = PlayerPrefs.GetInt("Loop", 0);
    // keep last result if the new one is not higher
		if(lastLoops >= loops) return;
		// else save new result
    PlayerPrefs.SetInt("Loop", loops);
    for(int i = records.Length - 1; i >= 0; i--){
      if(records[i] <= loops){
        _achieved = SavePassedAchievement(i);
        break;
      }
    }
	}
}
