/*
 * Decides which block prefabs make up each mission and keeps that choice across sessions. On Awake
 * a single persistent instance sorts prefab indices into four difficulty lists, then either
 * restores four per-difficulty dictionaries from PlayerPrefs or seeds each one with key 0 holding
 * every index of that difficulty. Key 0 holds blocks not yet handed out and key 1 holds blocks
 * already used, which are reused in rotation. LoadUsedBlocksIndex returns a mission's stored
 * layout, or builds one from the Mission's new and old counts, stores it under a biome-and-mission
 * key and saves the dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlocksController : MonoBehaviour
{
    public static BlocksController Instance;

    [Header("Number: easy#15; normal#18; hard#20; extreme#4")]
    public GameObject[] Blocks;
    /// <summary>
    /// Ordered easy, normal, hard, extreme. It is only assigned by Load or GeneratingDictionary, so
    /// it is null until Awake has run one of them.
    /// </summary>
    public Dictionary<int, List<int>>[] difficultiesDictionaries;
    /// <summary>
    /// Wraps one List&lt;int&gt; as an object so that a list of lists can be stored as a list of
    /// these.
    /// </summary>
    [System.Serializable]
    public class SerializableList
    {
        public SerializableList(List<int> list)
        {
            // The list is kept by reference, so the wrapper sees later changes to it.
            this.list = list;
        }
        public List<int> list;
    }

    /// <summary>
    /// Flattens a dictionary into two parallel lists. The value at position j belongs to the key at
    /// position j, because a Dictionary enumerates Keys and Values in the same order.
    /// </summary>
    [System.Serializable]
    public class WrapperBlock
    {
        public WrapperBlock(Dictionary<int, List<int>> dict)
        {
            keys = dict.Keys.ToList();
            values = dict.Values.ToList().ConvertAll(x => new SerializableList(x));
        }
        public List<int> keys;
        public List<SerializableList> values;
    }

    Dictionary<int, List<int>> easyDictionary = new Dictionary<int, List<int>>(30);
    Dictionary<int, List<int>> normalDictionary = new Dictionary<int, List<int>>(30);
    Dictionary<int, List<int>> hardDictionary = new Dictionary<int, List<int>>(30);
    Dictionary<int, List<int>> extrmeDictionary = new Dictionary<int, List<int>>(30);
    /// <summary>
    /// BlockInit fills these with indices into Blocks. On a fresh start these same list objects
    /// become the key-0 entries, so GetBlockIndex removing from key 0 also shrinks them.
    /// </summary>
    List<int> easyBlocksList = new List<int>(30);
    List<int> normalBlocksList = new List<int>(30);
    List<int> hardBlocksList = new List<int>(30);
    List<int> extremeBlocksList = new List<int>(30);
    /// <summary>
    /// One PlayerPrefs key holds all four dictionaries together.
    /// </summary>
    private string save_key = "save_key";

    private List<int>[] BlocksByDifficulty;

    /// <summary>
    /// biomeCase indexes this array, and the result forms the prefix of a mission key, such as
    /// "Easy Biome_3".
    /// </summary>
    string[] biomesMissions = new string[]{"First Biome", "Second Biome", "Third Biome", "Easy Biome", "Normal Biome", "Hard Biome", "Extreme Biome"};
	
    public void Save()
    {
        // Load reads entries 0 to 3 by position, so this order must match the one there.
        WrapperBlock[] data = new WrapperBlock[]{
            new WrapperBlock(easyDictionary),
            new WrapperBlock(normalDictionary),
            new WrapperBlock(hardDictionary),
            new WrapperBlock(extrmeDictionary)
        };
        
        PlayerPrefsSerializer.Save(save_key, data);
    }

    private bool Load()
    {
        WrapperBlock[] data = PlayerPrefsSerializer.Load<WrapperBlock[]>(save_key);
        // When nothing is saved, the fields stay untouched and the method returns false, so Awake
        // seeds fresh dictionaries.
        if(data == null)
            return false;
            
        easyDictionary = AssembleDictionary(data[0].keys, data[0].values);
        normalDictionary = AssembleDictionary(data[1].keys, data[1].values);
        hardDictionary = AssembleDictionary(data[2].keys, data[2].values);
        extrmeDictionary = AssembleDictionary(data[3].keys, data[3].values);

        // Rebuilt here because the four dictionary fields now point to new objects.
        difficultiesDictionaries = new Dictionary<int, List<int>>[]{easyDictionary, normalDictionary, hardDictionary, extrmeDictionary};

        return true;
    }

    private static Dictionary<int, List<int>> AssembleDictionary(List<int> keys, List<SerializableList> values)
    {
        // Pairs keys[j] with values[j]. A duplicate key makes ToDictionary throw, and a values
        // list shorter than keys throws an index error.
        return keys.Select((k, j) => new {k, v = values[j]}).ToDictionary(y => y.k, y => y.v.list);
    }

    private void Awake()
    {
        // Any later copy destroys itself, so the first instance is the one that survives scene
        // loads.
        if(Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // BlockInit must run first, because GeneratingDictionary seeds key 0 with the lists it
        // fills.
        BlockInit();
        if(!Load())
            GeneratingDictionary();
    }

    private void BlockInit()
    {
        BlocksByDifficulty = new List<int>[]{easyBlocksList, normalBlocksList, hardBlocksList, extremeBlocksList};

        for(int i = 0; i < Blocks.Length; i++)
        {
            GameObject block = Blocks[i];
            // Every prefab needs a Block component. Its Difficult value, cast to int, picks the
            // list; for example, Blocks[5] set to NORMAL adds 5 to normalBlocksList.
            Block.Difficult difficult = block.GetComponent<Block>().difficult;
            List<int> blocksByDiff = BlocksByDifficulty[(int)difficult];

            blocksByDiff.Add(i);
        }
    }

    private void GeneratingDictionary()
    {
        // Key 1 is not created here; GetBlockIndex adds it the first time a block is used.
        easyDictionary.Add(0, easyBlocksList);
        normalDictionary.Add(0, normalBlocksList);
        hardDictionary.Add(0, hardBlocksList);
        extrmeDictionary.Add(0, extremeBlocksList);

        difficultiesDictionaries = new Dictionary<int, List<int>>[]{easyDictionary, normalDictionary, hardDictionary, extrmeDictionary};
    }

    private int RandomNotNegative(params int[] args)
    {
        // Returns -1 only when the loop reaches the last element without finding a non-negative
        // one.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] >= 0)
                break;

            if (i == args.Length - 1)
                return -1;
        }

        // Draws at random until it hits a non-negative entry. With {-1, 2}, it always ends up
        // returning 1.
        while(true) {
            int index = UnityEngine.Random.Range(0, args.Length);
            if (args[index] >= 0)
                return index;
        }
    }

    private int RandomExcept(params int[] args)
    {
        var pairList = GenPairWithIndexes(args);

        // Keeps only positions whose count is above zero. With {0,3,0,1} it returns 1 or 3 with
        // equal chance, and -1 when none remain.
        var res = pairList.Where(x => x.Value > 0).ToArray();
        return res.Length == 0 ?
            -1 :
            res[UnityEngine.Random.Range(0, res.Length)].Key;
    }

    List<KeyValuePair<int, int>> GenPairWithIndexes(int[] array){
        var x = new List<KeyValuePair<int, int>>();

        for (int i = 0; i < array.Length; i++)
        {
            x.Add(new KeyValuePair<int, int>(i, array[i]));    
        }

        return x;
    }
    
    private int[] GeneratingMission(Mission mission, int biomeCase, int missionNum)
    {
        List<int> blocksByMission = new List<int>(100);
        int[] newBlocks = mission.NewBlockArray();
        int[] oldBlocks = mission.OldBlockArray();

        // Each pass picks a difficulty that still has a count in each pool, then picks one of the
        // two pools at random. The loop ends when both pools are used up, so new {2,0,0,0} with
        // old {0,1,0,0} gives three entries.
        while (true)
        {
            int newIndex = RandomExcept(newBlocks);
            int oldIndex = RandomExcept(oldBlocks);

            int chosenPool = RandomNotNegative(new int[] { newIndex, oldIndex });

            if(chosenPool == -1)
                break;

            bool isNewIndex = chosenPool == 0;
            int difficulty = isNewIndex ? newIndex : oldIndex;

            int index = GetBlockIndex(isNewIndex, difficulty);
            // The sign is random with even odds; index 0 stays 0 either way.
            index = Random.value < 0.5f ? index : -index;

            if(isNewIndex)
                newBlocks[difficulty]--;
            else
                oldBlocks[difficulty]--;

            blocksByMission.Add(index);
        }

        // SaveUsedBlocksIndex writes only when no record exists, so a layout already stored is
        // never overwritten.
        SaveUsedBlocksIndex(biomeCase, missionNum, blocksByMission);
        Save();

        return blocksByMission.ToArray();
    }

    private int GetBlockIndex(bool isNewBlock, int difficulty)
    {
        // Key 0 means unused blocks and key 1 means used ones.
        int keyBlock = isNewBlock ? 0 : 1;

        //if no block with this isNewBlock flag, change flag
        if(!difficultiesDictionaries[difficulty].ContainsKey(keyBlock))
        {
            isNewBlock = !isNewBlock;
            keyBlock = isNewBlock ? 0 : 1;
        }

        List<int> listOfKeys = difficultiesDictionaries[difficulty][keyBlock];

        //if not blocks of [difficulty] left, change flag
        if(listOfKeys.Count == 0)
        {
            isNewBlock = !isNewBlock;
            keyBlock = isNewBlock ? 0 : 1;
            listOfKeys = difficultiesDictionaries[difficulty][keyBlock];
        }

        int blockIndex;
        //get regular block or use old block, which was already used
        if(isNewBlock)
        {
            int randomBlockIndex = UnityEngine.Random.Range(0, listOfKeys.Count);
            blockIndex = listOfKeys[randomBlockIndex];
            listOfKeys.RemoveAt(randomBlockIndex);

            var blockDictionary = difficultiesDictionaries[difficulty];
            if(!blockDictionary.ContainsKey(1))
                blockDictionary.Add(1, new List<int>());
                
            blockDictionary[1].Add(blockIndex);
        }
        else
        {
            // A reused block is taken from the front and moved to the back, so reuse cycles
            // through the list: [4,7,9] returns 4 and leaves [7,9,4].
            blockIndex = listOfKeys[0];
            listOfKeys.RemoveAt(0);
            listOfKeys.Add(blockIndex);
        }

        return blockIndex;
    }

    public GameObject GetBlock(int index)
    {
        return Blocks[index];
    }

    public void SaveUsedBlocksIndex(int biomeCase, int missionNum, List<int> usedBlocksByMission)
    {
        string keyMissionData = this.biomesMissions[biomeCase] + "_" + missionNum;
        string loadedMissionData = PlayerPrefs.GetString(keyMissionData);

        // PlayerPrefs.GetString returns an empty string for a missing key, so the first layout
        // saved for a mission is the one that stays.
        if(loadedMissionData == string.Empty)
        {
            // For example, [3,-5,0] is stored as "3_-5_0".
            string newMissionData = string.Join("_", usedBlocksByMission.Select(x => x.ToString()).ToArray());
            PlayerPrefs.SetString(keyMissionData, newMissionData);
        }
    }

    public int[] LoadUsedBlocksIndex(Mission mission, int biomeCase, int missionNum)
    {
        string keyMissionData = this.biomesMissions[biomeCase] + "_" + missionNum;
        string loadedMissionData = PlayerPrefs.GetString(keyMissionData);

        // A mission that produced no blocks is stored as an empty string. That looks the same as
        // no record, so its layout is generated again on the next call.
        if(loadedMissionData != string.Empty)
        {
            char separator = '_';
            string[] missionIndexes = loadedMissionData.Split(separator);

            // int.Parse accepts the leading minus, so the signs written by GeneratingMission come
            // back unchanged.
            return missionIndexes.ToList().ConvertAll(x=>int.Parse(x)).ToArray();
        }

        return GeneratingMission(mission, biomeCase, missionNum);
	}
}
