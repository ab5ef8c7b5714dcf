/*
 * Handles the player touching a coin. It lowers the parent block's remaining coin count, adds
 * score and plays the current biome's coin sound, then stops the coin, triggers its Poof animation
 * and destroys it shortly after. Taking a block's last coin also adds a bonus by difficulty,
 * includes scoreManager.bonus in the score and calls ResetIndex on that biome's coin sound.
 */
using UnityEngine;

public class CoinDestroyer : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Each coin sets this in Awake, so it refers to whichever coin woke last.
    /// </summary>
    private static CoinDestroyer _Instance;

    public static CoinDestroyer Instance
    {
        get
        {
            return _Instance;
        }
    }

    #endregion
    ScoreManager scoreManager;
    Block blockScript;

    int currentBiome;
    int priceCoin = 10;

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        // Looks up the scene object named "Score" by name. The coin must be a child of an object
        // that has a Block.
        scoreManager = GameObject.Find("Score").GetComponent<ScoreManager>();
        
        blockScript = transform.parent.GetComponent<Block>();

        // The biome is read once, at Start.
        currentBiome = (int)GameOptions.Instance.GetBiome();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // The count lives on the shared parent Block, so every sibling coin lowers the same
            // number.
            blockScript.coinsQuantity = blockScript.coinsQuantity - 1;
            if (blockScript.coinsQuantity <= 0)
            {
                // EASY gives 33, NORMAL gives 44, and every other difficulty gives 55.
                switch (blockScript.difficult)
                {
                    case Block.Difficult.EASY:
                        scoreManager.AddBonus(33);
                        break;
                    case Block.Difficult.NORMAL:
                        scoreManager.AddBonus(44);
                        break;
                    default:
                        scoreManager.AddBonus(55);
                        break;
                }

                // A biome outside these three plays no sound.
                switch (currentBiome)
                {
                    case (int)GameOptions.GameBiome.FirstGameBiome:
                        AudioContainer.PlaySound(SoundType.FirstWorldCoinSound);
                        AudioContainer.Instance.ResetIndex(SoundType.FirstWorldCoinSound);                        
                        break;
                    case (int)GameOptions.GameBiome.SecondGameBiome:
                        AudioContainer.PlaySound(SoundType.SecondWorldCoinSound);
                        AudioContainer.Instance.ResetIndex(SoundType.SecondWorldCoinSound);
                        break;
                    case (int)GameOptions.GameBiome.ThirdGameBiome:
                        AudioContainer.PlaySound(SoundType.ThirdWorldCoinSound);
                        AudioContainer.Instance.ResetIndex(SoundType.ThirdWorldCoinSound);
                        break;
                }

                // The bonus from scoreManager is added to the coin price only on the last coin.
                scoreManager.AddScore(priceCoin + scoreManager.bonus,1);
            }
            else
            {
                scoreManager.AddScore(priceCoin, 1);

                switch (currentBiome)
                {
                    case (int)GameOptions.GameBiome.FirstGameBiome:
                        AudioContainer.PlaySound(SoundType.FirstWorldCoinSound);
                        break;
                    case (int)GameOptions.GameBiome.SecondGameBiome:
                        AudioContainer.PlaySound(SoundType.SecondWorldCoinSound);
                        break;
                    case (int)GameOptions.GameBiome.ThirdGameBiome:
                        AudioContainer.PlaySound(SoundType.ThirdWorldCoinSound);
                        break;
                }

            }

            // Zeroing the velocity and changing the layer happen before the delayed Destroy,
            // leaving 0.18 s for the Poof trigger's animation.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            gameObject.GetComponent<Animator>().SetTrigger("Poof");
            gameObject.layer = 1;
            Destroy(gameObject, 0.18f);
        }
    }
    
}
