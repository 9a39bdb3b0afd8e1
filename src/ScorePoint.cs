/// <summary>
/// Records a score point's pos, offset and color. The two-argument constructor makes the point
/// Blue, and copy returns a new ScorePoint with the same three values.
/// </summary>
public class ScorePoint
{
    public float pos;
    public float offset;
    public ScoreColorPointType color;

    public ScorePoint(float pos, float offset, ScoreColorPointType color)
    {
        this.pos = pos;
        this.offset = offset;
        this.color = color;
    }

    public ScorePoint(float pos, float offset)
    {
        this.pos = pos;
        this.offset = offset;
        this.color = ScoreColorPointType.Blue;
    }

    public ScorePoint copy()
    {
        return new ScorePoint(pos, offset, color);
    }
}
