/// <summary>
/// Holds three camera moves, each a distance, a speed and a time at the same index; the constructor
/// zeroes them, and Set copies the values element by element so the arrays are never shared with
/// the source.
/// </summary>
public class SkillCameraActionInfo
{
    public SkillCameraActionInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            MoveDistance[i] = 0;
            MoveSpeed[i] = 0;
            MoveTime[i] = 0;
        }
    }

    public void Set(SkillCameraActionInfo info)
    {
        for (int i = 0; i < 3; i++)
        {
            MoveDistance[i] = info.MoveDistance[i];
            MoveSpeed[i] = info.MoveSpeed[i];
            MoveTime[i] = info.MoveTime[i];
        }
    }

    public int[] MoveDistance = new int[3];
    public int[] MoveSpeed = new int[3];
    public float[] MoveTime = new float[3];
}
