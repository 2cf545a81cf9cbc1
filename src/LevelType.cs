/// <summary>
/// A scene's stage: a battle's value is its level number (1 to 23); the others lie outside that range.
/// </summary>
public enum LevelType
{
    main = 0,
    Home = main,
    level1_1 = 1,
    level1_2 = 2,
    level1_3 = 3,
    level1_4 = 4,
    level1_5 = 5,
    level1_6 = 6,
    level1_7 = 7,
    level1_8 = 8,
    story = 100,
    Normal = 101,
    FINAL = 102,
    test = 103
}
