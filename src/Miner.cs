/*
 * Keeps a running total of coins caught across all TwistedWay runs. Init must supply the score
 * manager before FinalCount runs. FinalCount adds this run's catches to the stored total, saves
 * the sum under the Miner key, and unlocks the highest tier the sum reaches.
 */
using UnityEngine;
using TMPro;

public class Miner : Achievement {

  private ScoreManager scoreManager_Script;
	private int catchCoins;
	private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[4];
        _spriteAchieve[0] = sprite[3];
        _spriteAchieve[1] = sprite[4];
        _spriteAchieve[2] = sprite[5];
        _spriteAchieve[3] = sprite[6];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {100, 300, 500, 800};
  protected override int[] records { get { return _records; }}

  protected override int result {
		get {
      return catchCoins;
		}
	}

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "MINER" + "\n" + "x" + catchCoins;
		}
  }

  public void Init(ScoreManager sc){
    this.scoreManager_Script = sc;
  }
	public override void FinalCount(){

    if(scene.name != "TwistedWay")return;

    int storedCoins = PlayerPrefs.GetInt("Miner", 0);

    // count of catching coins
    catchCoins = scoreManager_Script.catchCoins + storedCoins;

		// store all catches
    PlayerPrefs.SetInt("Miner", catchCoins);

    // Example: a stored 280 plus 40 caught gives 320. The scan passes 800 and 500, matches 300,
    // and unlocks index 1. A total below 100 leaves _achieved unchanged.
    for(int i = records.Length - 1; i >= 0; i--){
      if(records[i] <= catchCoins){
        _achieved = SavePassedAchievement(i);
        break;
      }
    }
	}
}
