/*
 * Keeps a running total of magnets picked up across all TwistedWay runs. FinalCount needs Init to
 * have supplied the player. It adds this run's pickups to the stored total, saves the sum, and
 * unlocks the highest tier the sum reaches.
 */
using UnityEngine;
using TMPro;
using System.Linq;

public class Magneto : Achievement {

  private Player player_Script;
	private int magnets;
	private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[4];
        _spriteAchieve[0] = sprite[16];
        _spriteAchieve[1] = sprite[17];
        _spriteAchieve[2] = sprite[18];
        _spriteAchieve[3] = sprite[19];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {8, 15, 20, 30};
  protected override int[] records { get { return _records; }}

  protected override int result {
		get {
      return magnets;
		}
	}

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "MAGNETO" + "\n" + "x" + magnets;
		}
  }

  public void Init(Player sc){
    this.player_Script = sc;
  }
	public override void FinalCount(){

    // count of pickings from first mission ever
		if(scene.name != "TwistedWay")return;

    // The run's pickup count is added on every call, so calling FinalCount twice in one run counts
    // those pickups twice.
    int pickedUp = player_Script.pickUpMagnet;
    int storedMagnets = PlayerPrefs.GetInt("Magneto", 0);

    magnets = pickedUp + storedMagnets;
    PlayerPrefs.SetInt("Magneto", magnets);


    // Example: a stored 12 plus 4 picked up gives 16. The scan skips 30 and 20, matches 15, and
    // unlocks index 1.
    for(int i = records.Length - 1; i >= 0; i--){
      if(records[i] <= magnets){
        _achieved = SavePassedAchievement(i);
        break;
      }
    }
	}
}
