/*
 * Computes the Adventurer tier from saved mission progress, and only does so in the TwistedWay
 * scene. FinalCount adds up, over every biome, the missions cleared in a row from mission 0. It
 * stores that total under the Adventurer key and then unlocks the highest tier whose threshold the
 * total reaches.
 */
using UnityEngine;
using TMPro;
using System;
using System.Linq;

public class Adventurer : Achievement {

	private int passedMissions;
  private bool _achieved;

  private UnityEngine.Sprite[] _spriteAchieve;
  protected override UnityEngine.Sprite[] spriteAchieve {
    get {
      if (_spriteAchieve == null){
        _spriteAchieve    = new Sprite[4];
        _spriteAchieve[0] = sprite[20];
        _spriteAchieve[1] = sprite[21];
        _spriteAchieve[2] = sprite[22];
        _spriteAchieve[3] = sprite[23];
      }
      return _spriteAchieve;
    }
  }

  private int[] _records = {11, 23, 34, 46};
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
			return "ADVENTURER\n" + "x" + passedMissions;
		}
  }

	public override void FinalCount(){

		// Count passed missions
		if(scene.name != "TwistedWay")return;

		// Enum.GetValues returns one entry per name, so Distinct stops two names that share a
		// value from counting a biome twice.
		Biome[] values = Enum.GetValues(typeof(Biome)).Cast<Biome>().Distinct().ToArray();

		foreach(Biome biome in values){

      int missions = ManagerScript.MissionCount(biome);

			for(int i = 0; i < missions; i++){

				// Counting stops at the first mission with zero progress. A biome with progress
				// 1,1,0,1 adds 2.
				if(GamePrefsManager.GetPlayerProgress((int)biome, i) != 0){
					passedMissions += 1;
				}else{break;}
			}
		}
    // store all passed missions
		PlayerPrefs.SetInt("Adventurer", passedMissions);

    // Find and save current achievement
    for(int i = records.Length - 1; i >= 0; i--){
      // Thresholds are scanned from the top down. With 30 missions it skips 46 and 34, matches 23,
      // and unlocks index 1. Below 11 nothing is saved and _achieved keeps its earlier value.
      if(records[i] <= passedMissions){
        _achieved = SavePassedAchievement(i);
        break;
      }
    }
	}
}
