/// <summary>
/// The shape of an obstacle. RoadManager picks its pool by type and MovingObstacle its collider and
/// animation; Text is the level marker.
/// </summary>
public enum ObstacleType {
	Bar,
	Disc,
	ElectricDisc,
	Lighting,
	PinWheel,
	Rectangle,
	RoundRectangle,
	Shard,
	SimpleSquare,
	Square,
	Text,
	Triangle,
	YellowCube,
	YellowCubeBig
}
