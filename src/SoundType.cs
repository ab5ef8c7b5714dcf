/// <summary>
/// Every sound the game plays. AudioContainer indexes soundTypeByName by the enum value, so the
/// order here is the order of its lists.
/// </summary>
public enum SoundType
{
    ButtonSound,
    PlainSound,
    WorkMagnetSound,
    NosediveSound,
    ExplosionSound,
    FirstWorldBonusSound,
    SecondWorldBonusSound,
    ThirdWorldBonusSound,
    FirstWorldCoinSound,
    SecondWorldCoinSound,
    ThirdWorldCoinSound,
    CountSound,
    PropellerSound,
    AchievementSound,
    LevelSound,
    PaintingLineSound,
    PickUpMagnetSound
}
