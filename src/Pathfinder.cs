/*
 * Counts finished missions across sessions. Every FinalCount call adds one to the stored
 * Pathfinder count in any scene, then unlocks the highest tier the count reaches. The GameOptions
 * instance is read once, when this object is created.
 */
using UnityEngine;
using TMPro;

public class Pathfinder : Achievement {

	private int passedMissions;
	private GameOptions gameoptions_Script = GameOptions.Instance;
  private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[4];
        _spriteAchieve[0] = sprite[12];
        _spriteAchieve[1] = sprite[13];
        _spriteAchieve[2] = sprite[14];
        _spriteAchieve[3] = sprite[15];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {5, 10, 15, 20};
  protected override int[] records { get { return _records; }}

	protected override int result {
		get {
			return passedMissions;
		}
	}

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "PATHFINDER" + "\n" + "x" + passedMissions;
		}
  }
	public override void FinalCount() {

		int biome = (int)gameoptions_Script.GetBiome(); // startNumber 0
		int missionNumber = gameoptions_Script.GetMissionNumber(); // startNumber 1
		// GetInt without a default returns 0 when the key is missing, so the first call stores 1.
		passedMissions = PlayerPrefs.GetInt("Pathfinder");
		passedMissions++;
		PlayerPrefs.SetInt("Pathfinder", passedMissions);

    // Example: a stored 9 becomes 10. The scan passes 20 and 15, matches 10, and unlocks index 1.
    for(int i = records.Length - 1; i >= 0; i--){
      if(records[i] <= passedMissions){
        _achieved = SavePassedAchievement(i);
        break;
      }
    }
	}
}
