/*
 * Holds one mission's block layout: how many blocks of each difficulty are new or old, the gap
 * between blocks, and three star score thresholds that the constructor derives from the counts.
 * MissionManager reads these values when a mission starts and passes the mission to the block
 * loader.
 */
using UnityEngine;

public class Mission : Object {
    public float dist;
    public float distanceBetweenBlocks;
    public int blocksQuantity;
    public int newEasyBlocks;
    public int newNormalBlocks;
    public int newHardBlocks;
    public int newExtremeBlocks;
    public int oldEasyBlocks;
    public int oldNormalBlocks;
    public int oldHardBlocks;
    public int oldExtremeBlocks;
    public int firstStarCost;
    public int secondStarCost;
    public int thirdStarCost;
    /// <summary>
    /// The total sums all eight counts. Each threshold weights easy blocks 4, normal 6, and hard
    /// and extreme 8, multiplies by 10 and then by 0.85, 1.3 or 1.8, and truncates to int. For
    /// example, 2 easy blocks and 1 normal block give (2*4+6)*10 = 140, which yields thresholds of
    /// about 119, 182 and 252.
    /// </summary>
    public Mission(float distanceBetweenBlocks, int newEasyBlocks, int newNormalBlocks, int newHardBlocks, int newExtremeBlocks, int oldEasyBlocks, int oldNormalBlocks, int oldHardBlocks,
                                                                                                                                                                int oldExtremeBlocks) {
        this.distanceBetweenBlocks = distanceBetweenBlocks;
        blocksQuantity = newEasyBlocks + newNormalBlocks + newHardBlocks + newExtremeBlocks + oldEasyBlocks + oldNormalBlocks + oldHardBlocks + oldExtremeBlocks;
        this.newEasyBlocks = newEasyBlocks;
        this.newNormalBlocks = newNormalBlocks;
        this.newHardBlocks = newHardBlocks;
        this.newExtremeBlocks = newExtremeBlocks;
        this.oldEasyBlocks = oldEasyBlocks;
        this.oldNormalBlocks = oldNormalBlocks;
        this.oldHardBlocks = oldHardBlocks;
        this.oldExtremeBlocks = oldExtremeBlocks;
        firstStarCost = (int)(((newEasyBlocks + oldEasyBlocks) * 4 + (newNormalBlocks + oldNormalBlocks) * 6 + (newHardBlocks + oldHardBlocks) * 8 + (newExtremeBlocks + oldExtremeBlocks) * 8) * 10 * 0.85f);
        secondStarCost = (int)(((newEasyBlocks + oldEasyBlocks) * 4 + (newNormalBlocks + oldNormalBlocks) * 6 + (newHardBlocks + oldHardBlocks) * 8 + (newExtremeBlocks + oldExtremeBlocks) * 8) * 10 * 1.3f);
        thirdStarCost = (int)(((newEasyBlocks + oldEasyBlocks) * 4 + (newNormalBlocks + oldNormalBlocks) * 6 + (newHardBlocks + oldHardBlocks) * 8 + (newExtremeBlocks + oldExtremeBlocks) * 8) * 10 * 1.8f);
    }

    /// <summary>
    /// Both arrays keep the order easy, normal, hard, extreme.
    /// </summary>
    public int[] NewBlockArray() {
        return new[] { newEasyBlocks, newNormalBlocks, newHardBlocks, newExtremeBlocks };
    }

    public int[] OldBlockArray() {
        return new[] { oldEasyBlocks, oldNormalBlocks, oldHardBlocks, oldExtremeBlocks };
    }
}
