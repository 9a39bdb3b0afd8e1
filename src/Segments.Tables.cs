/*
 * Fills static lookup tables and a segment list with fixed level layouts. Each named layout stores
 * an Obstacle array and a ScorePoint array under the same key in obstacleDict and scorePointDict,
 * so one string fetches both halves. Five Segment objects are then built from Vector3 paths with
 * their own obstacles and score points, and appended to segments in the order written. The local
 * arrays are reused, but each stored table is a separate array, so reassigning a local never
 * changes an entry already stored.
 */
using UnityEngine;

public partial class Segments : MonoBehaviour {
	/// <summary>
	/// Runs initContentTest before anything is stored. The dictionary indexer replaces existing
	/// keys, so a second call overwrites each named entry without throwing, while segments.Add
	/// appends another five Segment objects.
	/// </summary>
	public static void init() {
		initContentTest();

		ScorePoint[] scorePoints;
		// Zero-length arrays rather than null, so the "empty" layout can be looped over like any
		// other and yields nothing.
		Obstacle[] obstacles = new Obstacle[0];
		scorePoints = new ScorePoint[0];

		// Each layout key is written to both dictionaries; adding it to only one would leave
		// lookups in the other without that key.
		obstacleDict["empty"] = obstacles;
		scorePointDict["empty"] = scorePoints;

		// The score point (8, 1.25) shares its first value with the obstacle (8, -0.75) but has a
		// second value of the opposite sign, and (14, -1.25) likewise mirrors the obstacle at (14,
		// 0.75).
		scorePoints = new ScorePoint[] {
			new ScorePoint(0f, 0f),
			new ScorePoint(1f, 0f),
			new ScorePoint(2f, 0f),
			new ScorePoint(6.5f, 0f),
			new ScorePoint(8f, 1.25f),
			new ScorePoint(9.5f, 0f),
			new ScorePoint(12.5f, 0f),
			new ScorePoint(14f, -1.25f),
			new ScorePoint(15.5f, 0f),
			new ScorePoint(25f, 0f),
			new ScorePoint(26f, 0f),
			new ScorePoint(27f, 0f),
		};
		// All entries use the full nine-argument form with ObstacleType.Disc; the two at 26 differ
		// only in the sign of their second value.
		obstacles = new Obstacle[] {
			new Obstacle(8f, -0.75f, 2.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(14f, 0.75f, 2.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(20f, 0f, 1.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(26f, 1.25f, 1.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(26f, -1.25f, 1.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(32f, 0f, 1.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc)
		};

		obstacleDict["straightEasy"] = obstacles;
		scorePointDict["straightEasy"] = scorePoints;

		scorePoints = new ScorePoint[] {
			new ScorePoint(3f, 0f),
			new ScorePoint(6.5f, 1f),
			new ScorePoint(7.5f, 1f),
			new ScorePoint(10f, -1.25f),
			new ScorePoint(11f, -1.25f),
			new ScorePoint(14f, 0f),
			new ScorePoint(16f, 0f),
			new ScorePoint(18f, -1.25f),
			new ScorePoint(20f, 0f),
			new ScorePoint(22f, 0f),
			new ScorePoint(24f, 1.25f),
			new ScorePoint(25f, 1.25f),
			new ScorePoint(29f, 0f),
		};
		// The pairs at 2 and 30 differ in the fifth argument, 15 against -15, as well as in the
		// sign of their second value; the other pairs keep the fifth argument at 0.
		obstacles = new Obstacle[] {
			new Obstacle(2f, 0.3f, 0.75f, 0.5f, 15f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(2f, -0.3f, 0.75f, 0.5f, -15f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(4f, 0.75f, 0.75f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(4f, -0.75f, 0.75f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(10f, 0f, 1.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(14f, -0.5f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(14f, 0.5f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(18f, 0f, 1.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(22f, -0.5f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(22f, 0.5f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(28f, 0.3f, 0.75f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(28f, -0.3f, 0.75f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(30f, 0.75f, 0.75f, 0.5f, 15f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(30f, -0.75f, 0.75f, 0.5f, -15f, false, -1f, false, ObstacleType.Disc),
		};

		obstacleDict["ziczacEasy"] = obstacles;
		scorePointDict["ziczacEasy"] = scorePoints;

		// The last two entries, (12, 1) and (13, 1), come after (26, 0), so this table is not in
		// ascending order of first value and is read in the order listed. Int literals such as 0
		// and -1 convert to float implicitly.
		scorePoints = new ScorePoint[] {
			new ScorePoint(3f, 0),
			new ScorePoint(4f, 0),
			new ScorePoint(5.5f, 1),
			new ScorePoint(6.5f, 1),
			new ScorePoint(9f, -1),
			new ScorePoint(10f, -1),
			new ScorePoint(17.5f, 0),
			new ScorePoint(20.5f, 0),
			new ScorePoint(24f, 0f),
			new ScorePoint(25f, 0f),
			new ScorePoint(26f, 0f),
			new ScorePoint(12f, 1f),
			new ScorePoint(13f, 1f)
		};
		// The last three entries set the sixth argument to true, and the seventh alternates
		// between -2 and 2 as the second value alternates between 1 and -1.
		obstacles = new Obstacle[] {
			new Obstacle(2f, 0f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(4f, -1.25f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(4f, 1.25f, 0.5f, 0.5f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(6f, 0, 0.5f, 2f, 0f, false, -1f, false, ObstacleType.Disc),
			new Obstacle(16f, 1f, 0.5f, 2f, 0f, true, -2f, false, ObstacleType.Disc),
			new Obstacle(19f, -1f, 0.5f, 2f, 0f, true, 2f, false, ObstacleType.Disc),
			new Obstacle(22f, 1f, 0.5f, 2f, 0f, true, -2f, false, ObstacleType.Disc)
		};

		obstacleDict["rightEasy"] = obstacles;
		scorePointDict["rightEasy"] = scorePoints;

		scorePoints = new ScorePoint[] {
			new ScorePoint(8,0),
			new ScorePoint(9,0),
			new ScorePoint(22.5f,0.5f),
			new ScorePoint(23.5f,0.5f),
			new ScorePoint(24.5f,0.5f),
			new ScorePoint(25.5f,-0.5f),
			new ScorePoint(26.5f,-0.5f),
			new ScorePoint(27.5f,-0.5f),
			new ScorePoint(30f,0f),
			new ScorePoint(38f,0f),
			new ScorePoint(39f,0f),
			new ScorePoint(40f,0f),
		};
		// These calls pass seven or eight arguments, so the rest come from Obstacle's overloads or
		// default parameters, and the ObstacleType is whatever that default gives, not necessarily
		// Disc.
		obstacles = new Obstacle[] {
			new Obstacle(4,0,0.5f,0.5f,0,true,-1.5f),
			new Obstacle(5,0,0.5f,0.5f,0,true,1.5f),
			new Obstacle(6,0,0.5f,0.5f,0,true,-1.5f),
			new Obstacle(12,0,2,0.5f,0,false,1.5f,true),
			new Obstacle(15,0,2,0.5f,0,false,1.5f,true),
			new Obstacle(25,-1,0.5f,6,0,false,1.5f),
			new Obstacle(25,1,0.5f,6,0,false,1.5f),
			new Obstacle(34,1.25f,1.5f,5,0,true,-2.5f)
		};

		obstacleDict["downEasy"] = obstacles;
		scorePointDict["downEasy"] = scorePoints;

		// Score points come in pairs that alternate between second values -1.5 and 1.5, such as
		// (2, -1.5), (3, -1.5) then (5, 1.5), (6, 1.5).
		scorePoints = new ScorePoint[] {
			new ScorePoint(2,-1.5f),
			new ScorePoint(3,-1.5f),
			new ScorePoint(5,1.5f),
			new ScorePoint(6,1.5f),
			new ScorePoint(14,-1.5f),
			new ScorePoint(15,-1.5f),
			new ScorePoint(17,1.5f),
			new ScorePoint(18,1.5f),
			new ScorePoint(37,1),
			new ScorePoint(38,1),
			new ScorePoint(39,1)
		};
		// From 23 to 35 the second value alternates between -1.25 and 1.25, and the seventh
		// argument always has the opposite sign.
		obstacles = new Obstacle[] {
			new Obstacle(10, 0f, 1, 1, 0, false, -1.5f, true),
			new Obstacle(23,-1.25f,1,1,0,true,2.5f,true),
			new Obstacle(25,1.25f,1,1,0,true,-2.5f,true),
			new Obstacle(28,-1.25f,1,1,0,true,2.5f,true),
			new Obstacle(30,1.25f,1,1,0,true,-2.5f,true),
			new Obstacle(33,-1.25f,1,1,0,true,2.5f,true),
			new Obstacle(35,1.25f,1,1,0,true,-2.5f,true)
		};

		obstacleDict["upEasy"] = obstacles;
		scorePointDict["upEasy"] = scorePoints;

		scorePoints = new ScorePoint[] {
			new ScorePoint(2f, 0f),
			new ScorePoint(3f, 0f),
			new ScorePoint(8.5f, 0f),
			new ScorePoint(13.5f, 0f),
			new ScorePoint(18.5f, 0f),
			new ScorePoint(21f, 1.5f),
			new ScorePoint(22f, 1.5f),
			new ScorePoint(23f, 1.5f),
			new ScorePoint(26f, 0f),
			new ScorePoint(29f, -1.5f),
			new ScorePoint(30f, -1.5f),
			new ScorePoint(31f, -1.5f),
			new ScorePoint(33f, 0f),
			new ScorePoint(34f, 0f)
		};

		// Only the entries at 22 and 30 pass the eighth argument explicitly; the others take it
		// from Obstacle's defaults.
		obstacles = new Obstacle[] {
			new Obstacle(6,-1,2,2,0,true,2),
			new Obstacle(11,-1,2,2,0,true,2),
			new Obstacle(16,-1,2,2,0,true,2),
			new Obstacle(22,0,2,4,0,false,2,false),
			new Obstacle(26,-1.5f,1,1,0,false,2),
			new Obstacle(26,1.5f,1,1,0,false,2),
			new Obstacle(30,0,2,4,0,false,2,false)
		};

		obstacleDict["straightMedium1"] = obstacles;
		scorePointDict["straightMedium1"] = scorePoints;

		scorePoints = new ScorePoint[] {
			new ScorePoint(2f, 0f),
			new ScorePoint(3f, 0f),
			new ScorePoint(4f, 0f),
			new ScorePoint(8f, 0f),
			new ScorePoint(9f, 0f),
			new ScorePoint(14f, 0f),
			new ScorePoint(15f, 0f),
			new ScorePoint(20f, 0f),
			new ScorePoint(21f, 0f),
			new ScorePoint(26f, 0f),
			new ScorePoint(27f, 0f),
			new ScorePoint(32f, 0f),
			new ScorePoint(33f, 0f)
		};

		obstacles = new Obstacle[] {
			new Obstacle(6,-0.5f,2,2,0,false,2,true),
			new Obstacle(12,0.5f,2,2,0,false,2,true),
			new Obstacle(18,-0.5f,2,2,0,false,2,true),
			new Obstacle(24,0.5f,2,2,0,false,2,true),
			new Obstacle(30,-0.5f,2,2,0,false,2,true)
		};

		obstacleDict["ziczacMedium"] = obstacles;
		scorePointDict["ziczacMedium"] = scorePoints;

		scorePoints = new ScorePoint[] {
			new ScorePoint(5f, -1f),
			new ScorePoint(6f, -1f),
			new ScorePoint(7f, -1f),
			new ScorePoint(11f, 1.5f),
			new ScorePoint(12f, 1.5f),
			new ScorePoint(13f, 1.5f),
			new ScorePoint(18f, -1.5f),
			new ScorePoint(19f, -1.5f),
			new ScorePoint(23f, 1.25f),
			new ScorePoint(23.5f, 0.75f),
			new ScorePoint(26f, -1.25f),
			new ScorePoint(26.5f, -0.75f),
			new ScorePoint(29f, 1.25f),
			new ScorePoint(29.5f, 0.75f),
		};

		// The entries at 16 and 17 use 45 as the fifth argument, and those at 20 and 21 use -45;
		// the pairs from 24 to 30 put -45 on the negative second value and 45 on the positive one.
		obstacles = new Obstacle[] {
			new Obstacle(6,-1.75f,0.5f,6,0,false,2),
			new Obstacle(6,0,0.5f,6,0,false,2),
			new Obstacle(6,1.75f,0.5f,6,0,false,2),
			new Obstacle(16,-1,0.5f,3,45,false,2),
			new Obstacle(17,1,0.5f,3,45,false,2),
			new Obstacle(21,-1,0.5f,3,-45,false,2),
			new Obstacle(20,1,0.5f,3,-45,false,2),
			new Obstacle(24,-1.25f,0.5f,2,-45,false,2),
			new Obstacle(24,1.25f,0.5f,2,45,false,2),
			new Obstacle(27,-1.25f,0.5f,2,-45,false,2),
			new Obstacle(27,1.25f,0.5f,2,45,false,2),
			new Obstacle(30,-1.25f,0.5f,2,-45,false,2),
			new Obstacle(30,1.25f,0.5f,2,45,false,2)
		};

		obstacleDict["straightMedium2"] = obstacles;
		scorePointDict["straightMedium2"] = scorePoints;

		#region segments1

		//Segment 1
		Vector3[] point = new Vector3[] {
			new Vector3(0f, 0.0f, 0f),
			new Vector3(0f, 8f, 0f),
			new Vector3(0f, 12f, 0f),
			new Vector3(0f, 18f, 0f),
		};
		scorePoints = new ScorePoint[] {
			new ScorePoint(4, 0),
			new ScorePoint(8, 0),
			new ScorePoint(12, 0),
			new ScorePoint(16, 0)
		};
		// Segment obstacles use the three-argument form, so every other Obstacle value comes from
		// its overloads or defaults.
		obstacles = new Obstacle[] {
			new Obstacle(2, 1f, 0.2f),
			new Obstacle(4, -1f, 0.2f),
			new Obstacle(8, 0, 0.2f),
			new Obstacle(8, 1f, 0.2f),
			new Obstacle(12, -1f, 0.2f),
			new Obstacle(14, 0, 0.2f)
		};
		// The path above has z = 0 throughout and runs straight along y from 0 to 18. The segment
		// variable is reused below, but each Segment added is a new object.
		Segment segment = new Segment(point, obstacles, scorePoints);
		segments.Add(segment);

		//Segment 2
		point = new Vector3[] {
			new Vector3(0f, 0.0f, 0f),
			new Vector3(0.05f, 8.75f, 0f),
			new Vector3(6.7f, 13.3f, 0f),
			new Vector3(6.55f, 20f, 0f),
			new Vector3(-5.95f, 23.5f, 0f),
			new Vector3(-6.1f, 29.6f, 0f),
			new Vector3(-0.1f, 34.25f, 0f),
			new Vector3(-0.1f, 41.05f, 0),
		};
		scorePoints = new ScorePoint[] {
			new ScorePoint(4f, 0f),
			new ScorePoint(8f, 0f),
			new ScorePoint(12f, 0f),
			new ScorePoint(16f, 0f),
			new ScorePoint(24f, 0f),
			new ScorePoint(28f, 0f),
			new ScorePoint(32f, 0f),
			new ScorePoint(36f, 0f)
		};
		// Most entries pass 0.2 as the third value; those at 8 and 22 pass 1.
		obstacles = new Obstacle[] {
			new Obstacle(2f, 1f, 0.2f),
			new Obstacle(4f, -1f, 0.2f),
			new Obstacle(8f, 0, 1f),
			new Obstacle(8f, 1f, 0.2f),
			new Obstacle(12f, -1f, 0.2f),
			new Obstacle(14f, 0, 0.2f),
			new Obstacle(18f, 0, 0.2f),
			new Obstacle(22f, -1, 1f),
			new Obstacle(28f, 0, 0.2f),
			new Obstacle(32f, 0, 0.2f)
		};
		// This path weaves in x between about 6.7 and -6.1 while y climbs from 0 to 41.05.
		segment = new Segment(point, obstacles, scorePoints);
		segments.Add(segment);

		//Segment 3
		point = new Vector3[] {
			new Vector3(0f, 0f, 0),
			new Vector3(0f, 2.235f, 0),
			new Vector3(1.8f, 10.2f, 0),
			new Vector3(5.7f, 12.95f, 0),
			new Vector3(9.85f, 10.25f, 0),
			new Vector3(10.8f, -5.9f, 0),
			new Vector3(14.4f, -8.5f, 0),
			new Vector3(19.35f, -6.1f, 0),
			new Vector3(21f, 5.3f, 0),
		};
		scorePoints = new ScorePoint[] {
			new ScorePoint(4f, 0f),
			new ScorePoint(8f, 0f),
			new ScorePoint(12f, 0f),
			new ScorePoint(16f, 0f),
		};
		obstacles = new Obstacle[] {
			new Obstacle(2, 1f, 0.2f),
			new Obstacle(4, -1f, 0.2f),
			new Obstacle(8, 0, 1f),
			new Obstacle(8, 1f, 0.2f),
			new Obstacle(12, -1f, 0.2f),
			new Obstacle(14, 0, 0.2f),
			new Obstacle(18, 0, 0.2f)
		};
		// Here y climbs to 12.95, falls to -8.5 and rises again to 5.3, while x moves steadily
		// from 0 to 21.
		segment = new Segment(point, obstacles, scorePoints);
		segments.Add(segment);

		//Segment 4
		point = new Vector3[] {
			new Vector3(0f, 0f, 0f),
			new Vector3(-21.2f, 20.65f, 0),
			new Vector3(0f, 38.5f, 0),
		};
		scorePoints = new ScorePoint[] {
			new ScorePoint(4f, 0f),
			new ScorePoint(8f, 0f),
			new ScorePoint(12f, 0f),
			new ScorePoint(16f, 0f),
		};
		obstacles = new Obstacle[] {
			new Obstacle(2, 1f, 0.2f),
			new Obstacle(4, -1f, 0.2f),
			new Obstacle(8, 0, 1f),
			new Obstacle(8, 1f, 0.2f),
			new Obstacle(12, -1f, 0.2f),
			new Obstacle(20, 0, 0.2f),
			new Obstacle(24, 0, 0.2f)
		};
		// Three points: the path bows out to x = -21.2 and returns to x = 0 at y = 38.5.
		segment = new Segment(point, obstacles, scorePoints);
		segments.Add(segment);

		//Segment 5
		point = new Vector3[] {
			new Vector3(0f, 0f, 0f),
			new Vector3(20.4f, 18.3f, 0f),
			new Vector3(40.45f, 0.05f, 0),
		};

		scorePoints = new ScorePoint[] {
			new ScorePoint(4, 0),
			new ScorePoint(8, 0),
			new ScorePoint(12, 0),
			new ScorePoint(16, 0),
			new ScorePoint(18, 0),
			new ScorePoint(24, 0)
		};
		obstacles = new Obstacle[] {
			new Obstacle(2, 1f, 0.2f),
			new Obstacle(4, -1f, 0.2f),
			new Obstacle(8, 0, 1f),
			new Obstacle(8, 1f, 0.2f),
			new Obstacle(12, -1f, 0.2f),
			new Obstacle(20, 0, 0.2f),
			new Obstacle(24, 0, 0.2f),
			new Obstacle(34, 0, 0.2f)
		};
		// Three points that rise to y = 18.3 at x = 20.4 and come back to y = 0.05 at x = 40.45.
		segment = new Segment(point, obstacles, scorePoints);
		segments.Add(segment);
	}
		#endregion
}
