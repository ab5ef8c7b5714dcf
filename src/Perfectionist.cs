/*
 * Counts TwistedWay runs that the score manager marks as excellent. FinalCount needs Init to have
 * supplied the score manager. It adds one to the stored count for such a run, saves it, and
 * unlocks the highest tier reached; other runs leave everything unchanged.
 */
using UnityEngine;
using TMPro;

public class Perfectionist : Achievement {
  private ScoreManager scoreManager_Script;
	private int passedExelent;
	private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[4];
        _spriteAchieve[0] = sprite[36];
        _spriteAchieve[1] = sprite[37];
        _spriteAchieve[2] = sprite[38];
        _spriteAchieve[3] = sprite[39];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {11, 23, 34, 45};
  protected override int[] records { get { return _records; }}

  protected override int result {
		get {
      return passedExelent;
		}
	}

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "PERFECTIONIST" + "\n" + "x" + passedExelent;
		}
  }

  public void Init(ScoreManager sc){
    scoreManager_Script = sc;
  }

	public override void FinalCount() {

		if(scene.name != "TwistedWay")return;

		// The stored count is reloaded on every call, so result shows the saved total even when
		// this run doesn't count.
		passedExelent = PlayerPrefs.GetInt("Perfectionist", 0);
		if(scoreManager_Script.isExelent) {
			passedExelent ++;
			PlayerPrefs.SetInt("Perfectionist", passedExelent);
		}else{ return; }

    // Example: a stored 33 becomes 34. The scan passes 45, matches 34, and unlocks index 2.
    for(int i = records.Length - 1; i >= 0; i--){
      if(records[i] <= passedExelent){
        _achieved = SavePassedAchievement(i);
        break;
      }
    }
	}
}
