using UnityEngine;
using TMPro;
using System;

/// <summary>
/// Unlocks a tier for the last biome, in order, whose missions are all cleared; the tier number is
/// that biome's value plus one.
/// </summary>
public class Explorer : Achievement {

  private int passedBiome;
  private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[3];
        _spriteAchieve[0] = sprite[0];
        _spriteAchieve[1] = sprite[1];
        _spriteAchieve[2] = sprite[2];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {1, 2, 3};
  protected override int[] records { get { return _records; }}

  protected override int result {
		get {
      return passedBiome;
		}
	}

  public override bool achieved {
    get {
    return _achieved;
    }
  }
  protected override string achievementText {
		get {
			return "EXPLORER\n" + "#" + passedBiome;
		}
  }
	public override void FinalCount(){
    // This local shadows the field, which is written only when a biome is completed.
    int passedBiome = 0;
    if(scene.name != "TwistedWay")return;
		Array values = Enum.GetValues(typeof(Biome));

		foreach(Biome biome in values){

      int missions = ManagerScript.MissionCount(biome);

			for(int i = 0; i < missions; i++){

				if(GamePrefsManager.GetPlayerProgress((int)biome, i) == 0)break;

				if(i == missions - 1){
				  passedBiome = (int)biome + 1;
				}
			}
			// Stops at the first biome not completed, so the tier is the last of the worlds
			// completed in order.
			if(passedBiome < (int)biome + 1) break;
		}

		// open an achievement
		if(passedBiome >= 1){
			_achieved = SavePassedAchievement(passedBiome);
			PlayerPrefs.SetInt("Explorer" + passedBiome, 1);
      this.passedBiome = passedBiome;
		}
	}
  /// index of Biome
  public override int ReturnRecordInPercent(int index){
    Biome biome;
    if(index == 0) biome = Biome.adMedium;
    else if(index == 1) biome = Biome.advanced;
    else biome = Biome.expert;

    int missions = ManagerScript.MissionCount(biome);

    // Starts at full count so a biome with no unfinished mission reports 100.
    int success = missions;
    for(int i = 0; i < missions; i ++){

      if(GamePrefsManager.GetPlayerProgress((int)biome, i) == 0){
        success = i;
        break;
      }
    }

    // Example: 3 of 12 missions cleared gives 25; a biome with zero missions divides by zero as
    // float and the int cast of the result is not a real percentage.
    return (int)((float)success / (float)missions * 100);
  }

  public override bool IsAchieved(int index){
    // Negative indexes count as achieved.
    if(index < 0) return true;
    return PlayerPrefs.GetInt("Explorer" + (index + 1), 0) == 1;
  }
}
