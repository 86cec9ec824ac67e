/// <summary>
/// A placed connector kept over a stage reload: its palette index, its lanes and its height.
/// </summary>
[System.Serializable]
public class CustomLineSnapshot
{
    public int LineType;
    public int StartLineIndex;
    public int EndLineIndex;
    public float PosY;
}
