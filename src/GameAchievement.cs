/// <summary>
/// Holds an achievement's id and the maximum step count given at construction.
/// </summary>
public class GameAchievement
{
    public string ID;
    public int maxSteps;

    public GameAchievement(string id, int mSteps)
    {
        this.ID = id;
        this.maxSteps = mSteps;
    }
}
