using UnityEngine;

/// <summary>
/// One block of a mission's track. It measures its own length and counts its coins in Start, then
/// reports itself through OnCreate so MissionManager can place the next block after it.
/// </summary>
public class Block : MonoBehaviour
{
    public enum Difficult { EASY, NORMAL, HARD, EXTREME }

    public Difficult difficult;

    /// <summary>
    /// Length of the block along x, from the world bounds of its renderers.
    /// </summary>
    public float dist;

    /// <summary>
    /// Coins still on the block; each caught coin counts it down.
    /// </summary>
    public int coinsQuantity;

    /// <summary>
    /// Set by MissionManager right after Instantiate; called once dist is known.
    /// </summary>
    public System.Action<Block> OnCreate;

    void Start()
    {
        coinsQuantity = GetComponentsInChildren<CoinDestroyer>().Length;
        dist = MeasureLength();

        if (OnCreate != null)
            OnCreate(this);
    }

    float MeasureLength()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
            return 0f;

        float minX = renderers[0].bounds.min.x;
        float maxX = renderers[0].bounds.max.x;
        for (int i = 1; i < renderers.Length; i++)
        {
            Bounds bounds = renderers[i].bounds;
            if (bounds.min.x < minX) minX = bounds.min.x;
            if (bounds.max.x > maxX) maxX = bounds.max.x;
        }
        return maxX - minX;
    }

    void OnDestroy()
    {
        // A block removed with coins still on it hands them on: they count as missed for the end
        // rating, and the running bonus is lost.
        if (coinsQuantity > 0 && ScoreManager.Instance != null)
        {
            ScoreManager.Instance.leftCoins += coinsQuantity;
            ScoreManager.Instance.ResetBonus();
        }
    }
}
