/// <summary>
/// Holds one obstacle's placement, size, angle and motion settings as plain public fields. Every
/// shorter constructor chains into the nine-argument one, which fills in what it leaves out: a 1.0
/// by 0.3 scale, zero angle, no movement or rotation, zero moveDelta and the Bar type.
/// </summary>
public class Obstacle
{
    public float pos;
    public float offset;
    public float scaleX;
    public float scaleY;

    public float angle;

    /// <summary>
    /// Both flags are always overwritten, since each constructor ends in the full one, and that
    /// constructor assigns them.
    /// </summary>
    public bool moving = false;
    public bool rotating = false;

    public float moveDelta;

    public ObstacleType obstacleType;

    private const float defaultScaleX = 1.0f;
    private const float defaultScaleY = 0.3f;

    public Obstacle(float pos, float offset, float scaleX, float scaleY, float angle, bool moving, float moveDelta, bool rotating, ObstacleType obstacleType)
    {
        this.pos = pos;
        this.offset = offset;
        this.scaleX = scaleX;
        this.scaleY = scaleY;
        this.moving = moving;
        this.angle = angle;
        this.rotating = rotating;
        this.moveDelta = moveDelta;
        this.obstacleType = obstacleType;
    }

    public Obstacle(float pos, float offset)
        : this(pos, offset, defaultScaleX, defaultScaleY, 0.0f, false, 0.0f, false, ObstacleType.Bar)
    {
    }

    /// <summary>
    /// Keeps the default width of 1.0 but takes a custom height.
    /// </summary>
    public Obstacle(float pos, float offset, float scaleY)
        : this(pos, offset, defaultScaleX, scaleY, 0.0f, false, 0.0f, false, ObstacleType.Bar)
    {
    }

    public Obstacle(float pos, float offset, float scaleX, float scaleY)
        : this(pos, offset, scaleX, scaleY, 0.0f, false, 0.0f, false, ObstacleType.Bar)
    {
    }

    public Obstacle(float pos, float offset, float scaleX, float scaleY, float angle)
        : this(pos, offset, scaleX, scaleY, angle, false, 0.0f, false, ObstacleType.Bar)
    {
    }

    public Obstacle(float pos, float offset, float scaleX, float scaleY, float angle, bool moving, float moveDelta)
        : this(pos, offset, scaleX, scaleY, angle, moving, moveDelta, false, ObstacleType.Bar)
    {
    }

    public Obstacle(float pos, float offset, float scaleX, float scaleY, float angle, bool moving, float moveDelta, bool rotating)
        : this(pos, offset, scaleX, scaleY, angle, moving, moveDelta, rotating, ObstacleType.Bar)
    {
    }

    /// <summary>
    /// Builds a new Obstacle from the current field values, so later edits to the copy's fields
    /// leave this one unchanged.
    /// </summary>
    public Obstacle copy()
    {
        return new Obstacle(pos, offset, scaleX, scaleY, angle, moving, moveDelta, rotating, obstacleType);
    }
}
