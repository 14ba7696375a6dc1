/// <summary>
/// What the garage hands to the game: the chosen train, each train's upgrades and the junction
/// state. train and levels hold one entry for each of TrainSelect's six trains.
/// </summary>
public static class Global
{
    public static int TrainSelect = 0;
    public static bool reverse;
    public static bool right;
    public static TrainInfo[] train = new TrainInfo[6];
    public static TrainLevels[] levels = new TrainLevels[6];

    public struct TrainInfo
    {
        public float speed, engine, breakes;
        public int vagoncount, durability;
    }

    public struct TrainLevels
    {
        public float speed, engine, breakes, vagoncount;
    }
}
