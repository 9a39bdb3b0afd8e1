/// <summary>
/// A pickup on the road: Blue and Special notes score, Special ones ten times as much; a Heart adds a
/// heart.
/// </summary>
public enum ScoreColorPointType {
	Blue,
	Special,
	Heart
}
