/*
 * Builds a long 2D road from hand-placed curve segments, moves the player along it by distance,
 * and spawns and recycles obstacle and score groups ahead of the player. Start chains the named
 * child curves into control points and turns them into a dense Catmull-Rom polyline (points) with
 * a matching array of cumulative lengths (distances). getPosition maps a distance to a point, and
 * every placement, normal and angle is computed through it. Update advances dist, offsets the
 * player by an averaged road normal, and keeps a fixed-length position history for the snake
 * drawer. It calls placeContent once per 14 units of road, which also drives difficulty through
 * adjustDifficulty; crash, rewind, continue and reset switch the running and rewindMode flags that
 * Update checks first.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
public class RoadManager : MonoBehaviour
{
    int drawEnd = 3;
    int speed = 4;
    /// <summary>
    /// Road distance the player starts at; reset and Start put dist here, and the first content
    /// group goes 10 units further on.
    /// </summary>
    float origin = 5;
    bool rewindMode = false;
    string[] segmentOrder = { "straight", "straight", "right", "right", "left", "left" }; //used to generate the curvature of the level
    VectorLine road;
    Vector3 zOffset = new Vector3(0, 0, -0.1f);
    float offsetLimt = 2;
    float emissionTime = 0.1f;

    List<int> usedLevel = new List<int>();

    VectorLine roadOverlay;
    public Material lineMaterial;
    public Material lineMaterialOverlay;
    List<Vector3> points;
    Vector3[] pointsForSpline;
    public Transform curves;
    public Transform player;
    int drawStart = 0;
    
    /// <summary>
    /// Number of past player positions kept for the snake; Start replaces this with 45, 50 or 60
    /// depending on the quality level.
    /// </summary>
    int historyLength = 60;
    int historyDeathLength = 500;

    float dist = 0;

    List<Vector3> pointsToDraw;
    /// <summary>
    /// Cumulative arc length of points: distances[i] is the road length from points[0] to
    /// points[i], so distances[0] is 0 and the array only grows.
    /// </summary>
    float[] distances;

    public GameObject obstaclePrefab;
    public GameObject obstacleSquarePrefab;
    public GameObject obstacleYellowCubePrefab;
    public GameObject obstacleYellowCubeBigPrefab;
    public GameObject obstacleBarPrefab;
    public GameObject obstacleSimpleSquarePrefab;

    /// <summary>
    /// Road distance at which the next content group will be placed; Update triggers placeContent
    /// once the player is less than 10 units short of it.
    /// </summary>
    float contentPlacementPos;
    public InputHandler inputHandler;

    List<int> usedLevels = new List<int>();// we need to have uniqe level at every new change levele


    bool changeDiff = true;


    /// <summary>
    /// Index into the Segments content tables used for normal rows; adjustDifficulty raises it and
    /// reset restores startDiff.
    /// </summary>
    int difficulty = startDiff;
    int difficultyLength = 3;
    int increaseDifficultyLength = 3;


    Vector3 previousNoSinePos = Vector3.zero;
    int contentAgeThreshold = 4;
    Camera cam;

    float lastUpdate = 0;

    List<Vector3> history;
    List<float> historyDistances;
    public SnakeDrawer snakeDrawer;
    List<Vector3> historyDeath;
    bool running = false;
    public bool godMode = false;
    float crashSite = 0;
    public static RoadManager instance;
    public GameObject scoreItemPrefab;
    public GameObject heartItemPrefab;

    private int useSegment;
    private bool advancedLevel = false;
    public bool passed = false;
    bool bonusLevel = false;
    bool heartGot = false;

    float maxRewind = 14;
        
    public int level = 0;
    int takeLevel;
    public static int maxDifficulty = 50;
    public static int maxDifficultyInTestMode = 25;

    public static int startDiff = 0;
    public static int startSegment = 0;

    int drawingDistance = 30;
    float alphaRoad = 1;

    /// <summary>
    /// One array per placeContent call, oldest first, so removeOldContent can despawn whole groups
    /// from the front.
    /// </summary>
    List<Transform[]> obstaclesPlaced;
    List<Transform[]> scorePointsPlaced;

    void adjustDifficulty(){
		// Runs once the number of rows placed at the current level reaches that level's size.
		// takeLevel still holds the level of the previous row here. Difficulty climbs by one up to
		// 28; from 28 it goes to 29 and is set straight back to 27, so past that point it
		// alternates 27, 28, 27, 28.
		if(changeDiff && contentPlaced == Segments.contentLevelSize[takeLevel]){
            
            if(difficulty <= 28)
                difficulty ++;
            
            if(difficulty == 29)
                difficulty = 27;
			//this is used to fire up only once some avents when we increse the difficulty level
			contentPlaced = 0;
			// A fresh list lets every segment of the new level be chosen again.
			usedLevels = new List<int>();
			// On these difficulty values the next placement becomes a bonus row, and clearing
			// passed lets upgradeRoadColor advance the level again.
			if(difficulty == 1 || difficulty == 2 || difficulty == 3 || difficulty == 6 || difficulty == 8
                || difficulty == 11  || difficulty == 14 || difficulty == 17 || difficulty ==18 || difficulty == 20
                || difficulty == 22 || difficulty == 27){
				
				bonusLevel = true;
				passed = false;
			}

		}
	}

    public bool Running
    {
        get
        {
            return running;
        }
    }
    public void upgradeRoadColor()
    {
        // Only advances when passed is false, so calls made while passed is set leave level and
        // texture alone.
        if (!passed)
        {
            level++;
            // Textures cycle by level: with 3 textures, level 1 uses index 0, level 3 uses index 2
            // and level 4 wraps back to index 0.
            int levelTarget = level - 1 < 0 ? 0 : level - 1;
            int texIndex = levelTarget % roadTexture.Length;
            lineMaterial.SetTexture("_MainTex", roadTexture[texIndex]);
            lineMaterialOverlay.SetTexture("_MainTex", roadTexture[texIndex]);
            // Kept so unBlinkRoad can restore this texture after a blink, and alphaRoad is reset
            // so the faded road shows fully again.
            oldBlink = roadTexture[texIndex];
            alphaRoad = 1;
        }
    }

    // This returns an array of Vector3 coordinates based on param  p#
    Vector3[] PointsOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, int segments)
    {
        Vector3[] pts = new Vector3[segments];
        Vector3 p = Vector3.zero;
        for (int i = 0; i < pts.Length; i++)
        {
            // Catmull-Rom span between p1 and p2, with p0 and p3 as neighbours. t runs from 0 up
            // to (segments-1)/segments, so p2 itself is left out and the next span starts there;
            // with 40 segments t goes 0, 0.025 up to 0.975. Only x and y are computed, so z stays
            // 0.
            float t = (i / (float)pts.Length);
            float tt = t * t;
            float ttt = tt * t;
            p.x = 0.5f * (2f * p1.x + (-p0.x + p2.x) * t + (2f * p0.x - 5f * p1.x + 4f * p2.x - p3.x) * tt + (-p0.x + 3f * p1.x - 3f * p2.x + p3.x) * ttt);
            p.y = 0.5f * (2f * p1.y + (-p0.y + p2.y) * t + (2f * p0.y - 5f * p1.y + 4f * p2.y - p3.y) * tt + (-p0.y + 3f * p1.y - 3f * p2.y + p3.y) * ttt);
            pts[i] = p;
        }
        return pts;
    }

    // returns vector perpendicular to a - b
    Vector3 normalVector(Vector3 a, Vector3 b)
    {
        Vector3 vec = b - a;
        Vector3 zvec = new Vector3(0, 0, 1);

        // Crossing with +z gives the in-plane perpendicular: a direction of (1,0,0) yields
        // (0,-1,0).
        Vector3 normal = Vector3.Cross(vec, zvec);
        return normal;
    }

    // returns vector perpendicular to the point on the main list that lies at distance dist from the origin
    Vector3 normalVectorByDist(float dist)
    {
        int index;
        Vector3 me = getPosition(dist, out index);
        int next = index + 1;
        // getPosition never returns an index above distances.Length - 2, so index + 1 is always a
        // valid point.
        Vector3 nextPos = points[next];
        Vector3 normal = normalVector(me, nextPos).normalized;
        return normal;
    }

    // returns angle of vector between point on main list at distance "dist" and the next one
    float anglebyDist(float dist)
    {
        int index;
        Vector3 me = getPosition(dist, out index);
        int next = index + 1;
        Vector3 nextPos = points[next];
        Vector3 vec = nextPos - me;
        // Degrees of z rotation that turn an object's up axis along the road. Travel along (0,1)
        // gives 0, along (1,0) gives -90, and for negative x 180 is added, so (-1,0) gives 90.
        float angle = (180 / Mathf.PI) * Mathf.Atan(vec.y / vec.x) - 90;

        if (vec.x < 0)
            angle += 180;

        return angle;
    }

    // make new content (movings)
    void placeContent()
    {
        // The group goes at the current placement position, and the next one is moved 14 units
        // further along.
        float position = contentPlacementPos;
        Content cont = Segments.randomContentTest();
        contentPlacementPos += 14;
        // Checked before the increment, so it sees the count of rows placed so far at this level.
        adjustDifficulty();
        contentPlaced++;


        if (isTestVersion) {
            cont = Segments.randomContentTest();
        } else if (bonusLevel)
        { // 0-9 - MUSIC    10 - HEART
            
            int random;

            // Draws from the count at Segments.bonusLevel - 1 while content is still taken from
            // Segments.bonusLevel. heartGot is cleared so a heart can be offered on a later bonus
            // row; index 10 is marked as a heart draw.
            if (heartGot || level < 2)  // we don't let have 2 item images in the same row
            {                       // and we don't let to came through the first empty pass directly to heart item    

                random = UnityEngine.Random.Range(0, Segments.contentCount[Segments.bonusLevel - 1]);
                heartGot = false;

            }
            else {

                random = UnityEngine.Random.Range(0, Segments.contentCount[Segments.bonusLevel]);
                if (random == 10)
                {
                    heartGot = true;
                }
            }

            
            
			cont = Segments.randomContent(Segments.bonusLevel, random);
			bonusLevel = false;
			// Undoes the increment above so a bonus row does not count toward the level's size.
			contentPlaced--;

		}
		else if(difficulty < maxDifficulty){
			
			takeLevel = difficulty;
			
			bool indexIsGood = true;
			int count = 0;
			// Picks a segment not yet used at this level. After 100 tries the last pick is
			// accepted even if it repeats.
			do{
				useSegment = UnityEngine.Random.Range(0, Segments.contentCount[takeLevel]);
				indexIsGood = true;
				for(int i = 0; i < usedLevels.Count; i ++){
					if(usedLevels[i] == useSegment){
						indexIsGood = false;
					}
				}
				count ++;
			} while((!indexIsGood) && (count < 100));  // we let the random to not find a correct input
			
			usedLevels.Add(useSegment);
			cont = Segments.randomContent(takeLevel, useSegment);
			
			

		}else{ // is the last difficulty
			// Walks the segments in order from startSegment instead of at random. When a level's
			// segments run out, takeLevel moves on, and above 27 it falls back to 25.
			if(advancedLevel == false){
				useSegment = startSegment;
				takeLevel = difficulty;
				advancedLevel = true;
			}
			print("Takelevel: " + takeLevel);
			print("useSegment: " + useSegment);
			cont = Segments.randomContent(takeLevel, useSegment);
			useSegment ++;
			if(Segments.contentCount[takeLevel] <= useSegment){
				if(changeDiff)
					takeLevel ++;
				useSegment = startSegment;
			}

			if(takeLevel > 27)
				takeLevel = 25;
			
		}
		
		// place obstacles
		Transform[] transforms = new Transform[cont.obstacles.Length];
		Transform[] scorePointsTo = new Transform[cont.scorePoints.Length];
		for (int i = 0; i < cont.obstacles.Length; i++)
        {
			// the following code makes a new obstacle // (currently the only difference between the following two blocks is the object type)
			Obstacle obs = cont.obstacles[i];
			// Content positions are relative to the group's start along the road.
			float position2 = position + obs.pos;
			
			int index;
			Vector3 pos = getPosition(position2, out index);
			Vector3 normal = normalVectorByDist(position2);
			float angle = anglebyDist(position2);
			Transform tempTransform;

                switch (obs.obstacleType) {
                    case ObstacleType.Bar:
                    // Each type spawns from its own pool at the road point, pushed sideways by
                    // offset along the normal and forward in z by zOffset. removeAllContent and
                    // removeOldContent use the same pool names to despawn.
                    tempTransform = PathologicalGames.PoolManager.Pools["ObstaclesBar"].Spawn(obstacleBarPrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
				case ObstacleType.SimpleSquare:
                    tempTransform = PathologicalGames.PoolManager.Pools["ObstaclesSimpleSquare"].Spawn(obstacleSimpleSquarePrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
				case ObstacleType.Square:
                    tempTransform = PathologicalGames.PoolManager.Pools["ObstaclesSquare"].Spawn(obstacleSquarePrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
				case ObstacleType.YellowCube:
                    tempTransform = PathologicalGames.PoolManager.Pools["ObstaclesYellowCube"].Spawn(obstacleYellowCubePrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
				case ObstacleType.YellowCubeBig:
                    tempTransform = PathologicalGames.PoolManager.Pools["ObstaclesYellowCubeBig"].Spawn(obstacleYellowCubeBigPrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
				default:
                    tempTransform = PathologicalGames.PoolManager.Pools["Obstacles"].Spawn( obstaclePrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                    break;

			}

			MovingObstacle mov = tempTransform.gameObject.GetComponent<MovingObstacle>();
			// Aligns the obstacle with the road direction, then adds the content's own rotation.
			tempTransform.localEulerAngles = new Vector3(0, 0, angle + obs.angle);
			tempTransform.localScale = new Vector3(obs.scaleX, obs.scaleY, 1);
			mov.setType(obs.obstacleType);
			if(obs.moving)
				mov.move(obs.moveDelta);
			if(obs.rotating)
				mov.rotate();
			if(obs.obstacleType == ObstacleType.Text)
				mov.setLevel(level);
			mov.init ();
			transforms[i] = tempTransform;
		}

		// (code for scorepoints is inside another loop but is also somewhat duplicate)
		for (int i = 0; i < cont.scorePoints.Length; i++) {
			ScorePoint obs = cont.scorePoints[i];
			float position2 = position + obs.pos;
			
			int index;
			Vector3 pos = getPosition(position2, out index);
			Vector3 normal = normalVectorByDist(position2);

			Transform itemTransform;

            // Hearts come from their own pool and follow the road angle. Music items stay
            // unrotated and get their colour through Init.
            if (obs.color.Equals(ScoreColorPointType.Heart))
            {
                float angle = anglebyDist(position2);
                itemTransform = PathologicalGames.PoolManager.Pools["HeartItems"].Spawn(
                    heartItemPrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);
                itemTransform.localEulerAngles = new Vector3(0, 0, angle);
            }
            else {
                itemTransform = PathologicalGames.PoolManager.Pools["ScoreItems"].Spawn(
                scoreItemPrefab.transform, pos + normal * obs.offset + zOffset, Quaternion.identity);

                MusicScale musicScale = itemTransform.gameObject.GetComponent<MusicScale>();
                itemTransform.localEulerAngles = new Vector3(0, 0, 0);
                musicScale.Init(obs.color);
            }

			scorePointsTo[i] = itemTransform;
		}
		// Both lists get exactly one entry per call, even when a group is empty, so they stay in
		// step for removeOldContent.
		scorePointsPlaced.Add (scorePointsTo);
		obstaclesPlaced.Add(transforms);
	}
	Dictionary<string, Vector3[]> loadCurves()
    {
		Dictionary<string, Vector3[]> segments = new Dictionary<string, Vector3[]>();
		// Each child of curves is one segment keyed by its name, with its own children's world
		// positions as control points in child order. Names must match the segmentOrder entries,
		// and two children with the same name make Dictionary.Add throw.
		foreach(Transform segment in curves)
        {
			Vector3[] points = new Vector3[segment.childCount];
			int count = 0;
			foreach(Transform child in segment)
            {
				points[count] = child.transform.position;
				count++;
			}
			segments.Add(segment.name, points);
		}
		return segments;
	}
	// adds segment at the end of points
	void addSegment(Vector3[] seg, List<Vector3> points)
    {
		Vector3 last = Vector3.zero;
		int start = 0;
		// The first segment is added as is. Each later segment is shifted by the last point so far
		// and drops its own first point, so the pieces chain end to end.
		if (points.Count > 0)
        {
			last = points[points.Count - 1];
			start = 1;
		}
		for (int i = start; i < seg.Length; i++)
        {
			points.Add(seg[i] + last);
		}
	}
	void augmentPoints(List<Vector3> points)
    {
		// Adds one extra control point before and after, because every Catmull-Rom span needs a
		// neighbour on each side.
		points.Insert(0, points[0] - Vector3.one);
		points.Add(points[points.Count - 1] + Vector3.one);
	}
	List<Vector3> combineSplinePoints(Dictionary<string, Vector3[]> points, string[] order, int count)
    {
		List<Vector3> combinedPoints = new List<Vector3>();
		for (int i = 0; i < count; i++)
        {
			// Cycles through order: 150 segments with the 6-entry order repeats the pattern 25
			// times.
			int index = i % order.Length; // wrap around
			string segment = order[index];
			Vector3[] segPoints = points[segment];
			addSegment(segPoints, combinedPoints); // concatenate
		}
		return combinedPoints;
	}
	List<Vector3> makeSpline(List<Vector3> splinePoints, int pointCount)
    {
		List<Vector3> pointsOutput = new List<Vector3>();
		// Create the spline...
		for (int i = 0; i < splinePoints.Count-3; i++){
			Vector3[] tempPoints = PointsOnCurve(splinePoints[i+0], splinePoints[i+1], splinePoints[i+2], splinePoints[i+3], pointCount);
			pointsOutput.AddRange(tempPoints);
		}

		return pointsOutput;

	}

	public static int unitsToPixels(float units) {
		// World distance covered by one screen pixel. In orthographic mode units are divided by
		// it; in perspective mode a fixed 50 pixels per unit is used, so 5 units gives 250.
		Vector3 origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
		Vector3 xOne = Camera.main.ScreenToWorldPoint(Vector3.right);
		float distance = Vector3.Distance(origin, xOne);
		if(!Camera.main.isOrthoGraphic)
			return (int)(50 * units);
		return Mathf.RoundToInt(units / distance);
	}
	void calculateDistances(List<Vector3> points)
    {
		distances = new float[points.Count];
		float total = 0;
		// Starting from points[0] makes the first distance 0.
		Vector3 previous = points[0];
		for (int i = 0; i < points.Count; i++)
        {
			total += Vector3.Distance(previous, points[i]);
			distances[i] = total;
			previous = points[i];
		}
	}
	public void clearHistory(Vector3 pos)
    {
		history.Clear();
		historyDistances.Clear();
		for (int i = 0; i < historyLength; i++)
        {
			// Inserting at the front leaves pos last and earlier entries stepped down by 0.0001 in
			// y, so no two entries coincide; every segment length is set to 0.05.
			history.Insert(0,  pos + i * new Vector3(0, -0.0001f, 0));
			historyDistances.Add(0.05f);
		}
	}
	public void clearHistoryBasedOnLine(float dist)
    {
        history.Clear();
        historyDistances.Clear();
        int index;
        Vector3 pos = Vector3.zero;

        for (int i = 0; i < historyLength; i++) {
            // Samples backward along the road in steps of speed/60 (4/60, about 0.067 units). Each
            // sample is inserted at the front, so the current position ends up last.
            // historyDistances is filled in the opposite order, and its first entry is measured
            // from Vector3.zero.
            Vector3 position = getPosition(
                dist - i * (1 / 60f) * ( speed), out index);

            history.Insert(0, position);
            historyDistances.Add( Vector3.Distance(position, pos));
            pos = position;

        }

    }
    Vector3 getPosition(float distance, out int index)
    {
		// Past the last stored distance the last interval is used.
		index = distances.Length - 2;
		// find first distance that's greater than "distance"
		for (int i = 0; i < distances.Length; i++)
        {
			if (distances[i] > distance)
            {
				index = i - 1;
				break;
			}
		}
		float startDistance = distances[index];
		float endDistance = distances[index + 1];
		// With distances {0,1,3} and distance 2, the first larger entry is index 2, so index is 1
		// and delta is (2-1)/(3-1) = 0.5, the midpoint of points[1] and points[2].
		float delta = (distance - startDistance) / (endDistance - startDistance);
		return Vector3.Lerp(points[index], points[index + 1], delta);
	}

	void removeAllContent()
    {
		for(int pos = 0; pos < obstaclesPlaced.Count; pos ++)
        {
			foreach(Transform t in obstaclesPlaced[pos])
            {
				// Types not listed below were spawned from the default "Obstacles" pool in
				// placeContent.
				ObstacleType obstacleType = t.GetComponent<MovingObstacle>().getType();
				string poolName = "Obstacles";
				switch (obstacleType) {
					case ObstacleType.Square:
						poolName = "ObstaclesSquare";
						break;
					case ObstacleType.SimpleSquare:
						poolName = "ObstaclesSimpleSquare";
						break;
					case ObstacleType.Bar:
						poolName = "ObstaclesBar";
						break;
					case ObstacleType.YellowCube:
						poolName = "ObstaclesYellowCube";
						break;
					case ObstacleType.YellowCubeBig:
						poolName = "ObstaclesYellowCubeBig";
						break;
				}
                PathologicalGames.PoolManager.Pools[poolName].Despawn(t);
            }
		}

		for(int pos = 0; pos < scorePointsPlaced.Count; pos ++){
			foreach(Transform t in scorePointsPlaced[pos]){
                // Hearts, which have no MusicScale, go back to their own pool, as in removeOldContent.
                PathologicalGames.PoolManager.Pools[t.GetComponent<MusicScale>() == null ? "HeartItems" : "ScoreItems"].Despawn(t);
			} 
		}
		obstaclesPlaced.Clear();
		scorePointsPlaced.Clear();

	}

	void removeOldContent(int threshold, float delay) {
		// Despawns only the oldest group per call, so the count of groups shrinks back to
		// threshold one placement at a time.
		if(obstaclesPlaced.Count > threshold) {

			foreach (Transform t in obstaclesPlaced[0]) {
				ObstacleType obstacleType = t.GetComponent<MovingObstacle>().getType();
				string poolName = "Obstacles";
				switch (obstacleType) {
					case ObstacleType.Square:
						poolName = "ObstaclesSquare";
						break;
					case ObstacleType.SimpleSquare:
						poolName = "ObstaclesSimpleSquare";
						break;
					case ObstacleType.Bar:
						poolName = "ObstaclesBar";
						break;
					case ObstacleType.YellowCube:
						poolName = "ObstaclesYellowCube";
						break;
					case ObstacleType.YellowCubeBig:
						poolName = "ObstaclesYellowCubeBig";
						break;
				}
                PathologicalGames.PoolManager.Pools[poolName].Despawn(t);
			}
			obstaclesPlaced.RemoveAt(0);
		}

        if (scorePointsPlaced.Count > threshold) {
			foreach(Transform t in scorePointsPlaced[0]){
				MusicScale musicScale = t.GetComponent<MusicScale>();

				// Hearts have no MusicScale, which tells them apart from music items.
				if(musicScale == null){
                    PathologicalGames.PoolManager.Pools["HeartItems"].Despawn(t);
                }
                else{
                    PathologicalGames.PoolManager.Pools["ScoreItems"].Despawn(t);
                }
			}
			scorePointsPlaced.RemoveAt(0);
		}

	}
	int contentPlaced = 0;
	
	void Start()
    {
        normals = new List<Vector3>();
        // Five zero normals fill the buffer that averagedNormals smooths over; Update then rotates
        // one out and one in each frame.
        for (int i = 0; i < 5; i++)
            normals.Add(Vector3.zero);

        // More road points are drawn on wider screens: 60, 70 or 80.
        if (Screen.currentResolution.width <= 640){
            drawingDistance = 60;
        }
        else if (Screen.currentResolution.width <= 1080){
            drawingDistance = 70;
        }else
        {
            drawingDistance = 80;
        }

        int quality = QualitySettings.GetQualityLevel();

        if (quality == 0){
            historyLength = 45;
        } else if (quality == 1){
            historyLength = 50;
        }else
            historyLength = 60;
            
        obstaclesPlaced = new List<Transform[]>();
		scorePointsPlaced = new List<Transform[]>();
		instance = this;
		history = new List<Vector3>();
		historyDistances = new List<float>();
		clearHistory(Vector3.zero);
		cam = Camera.main;

        if (isTestVersion) {
            Segments.initContentTest();
        } else {
            Segments.initContent();
        }
		pointsToDraw = new List<Vector3>();
        // Create the "spline" (vertices that will be drawn as a line)
        Dictionary<string, Vector3[]> curves = loadCurves();
		// The local pointsForSpline and curves hide the fields of the same names; loadCurves still
		// reads the curves Transform field.
		List<Vector3> pointsForSpline = combineSplinePoints(curves, segmentOrder, 150);
		augmentPoints(pointsForSpline);
		print(pointsForSpline.Count);
		points = makeSpline(new List<Vector3>(pointsForSpline), 40);

		calculateDistances (points);

		// Put the initial point into the vector lines list
		pointsToDraw.AddRange(points.GetRange(0,2)); // this assume there is no curvature in the segment that we start out with

		// Actually create the VectorLine
		road = new VectorLine("road", pointsToDraw, lineMaterialOverlay, unitsToPixels(5), LineType.Continuous, Joins.Weld);
		roadOverlay = new VectorLine("roadOverlay", pointsToDraw, lineMaterial, unitsToPixels(5), LineType.Continuous, Joins.Weld);

		VectorLine.canvas3D.sortingOrder = -1;
		dist = origin;

		snakeDrawer.initSpecialSnake();
        Effects.instance.playScoreEffect(new Vector3(5000,5000,0), ScoreColorPointType.Blue);
        
        // Order matters: reset sets running to true, pauseWithMusic stops it again before
        // loadStartUI shows the start menu.
        Invoke("reset", 0.02f);
        Invoke("pauseWithMusic", 0.1f);
        Invoke("loadStartUI", 0.2f);
	}

    public void loadStartUI()
    {
        if (InGameUI.instance != null)
            InGameUI.instance.EnableStartMenu();
    }

	public List<Vector3> MakeSmoothCurve(List<Vector3> arrayToCurve, float smoothness)
    {
		List<Vector3> curvedPoints;
		int pointsLength = 0;
		
		// Bezier curve through all points by de Casteljau. It outputs pointsLength ×
		// round(smoothness) points with t from 0 to 1, so 4 points at smoothness 2 give 8 points.
		// The first and last points equal the input ends, and smoothness below 1 counts as 1.
		if(smoothness < 1.0f) smoothness = 1.0f;
		
		pointsLength = arrayToCurve.Count;
		
		int curvedLength = (pointsLength*Mathf.RoundToInt(smoothness))-1;

		curvedPoints = new List<Vector3>(curvedLength);

		float t = 0f;
		for(int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength+1; pointInTimeOnCurve++){
			t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            // A fresh copy each step, because the inner loop overwrites it down to the single
            // curve point in slot 0.
            List<Vector3> interpolatedPoints = new List<Vector3>(arrayToCurve);
			var j = pointsLength - 1;
			while( j > 0 )
			{
				for (var i = 0; i < j; i++)
					interpolatedPoints [i] = (1-t) * interpolatedPoints [i] + t * interpolatedPoints [i+1];
				
				j--;
			}
			
			curvedPoints.Add(interpolatedPoints[0]);
		}
		
		return(curvedPoints);
	}
	public void scoreUp(GameObject scoreItem)
    {
        MusicScale musicScale = scoreItem.GetComponent<MusicScale>();

        Effects.instance.playScoreEffect(scoreItem.transform.position, musicScale.color);
        musicScale.FadeOut();
        if(musicScale.color == ScoreColorPointType.Special){
			// Score scales with level: at level 3 a special item gives scoreAmountSpecial × 15.
			GameData.instance.IncreareScore( GameData.scoreAmountSpecial * 5 * level);
			InGameUI.instance.PlusScoreEffect(GameData.scoreAmountSpecial * 5 * level);
            Audio.instance.PlaySound(Audio.instance.scoreSpecial);
        } else{
            GameData.instance.IncreareScore(GameData.scoreAmount * 5 *  level);
            InGameUI.instance.PlusScoreEffect(GameData.scoreAmount * 5 * level);
            Audio.instance.PlaySound(Audio.instance.score);
        }
			InGameUI.instance.UpdateScore();
			
	}
	public void heartUp(GameObject heartItem) {
        heartItem.GetComponent<HeartEffects>().playEffect();
		FlurryPlugin.getInstance().log("Free life by collecting in game");
		Audio.instance.PlaySound(Audio.instance.heartItem);
		GameData.instance.IncreaseHearts(1);
		InGameUI.instance.UpdateHearts();
	}
    
	public void collision()
    {
		// Crashes are ignored in god mode and while stopped, so one crash cannot trigger twice.
		if (godMode || !running)
			return;

		// The snake shape and crash distance are saved before pausing, because rewind measures
		// back from crashSite.
		makeDeathSnake(history, anglebyDist(dist));
		crashSite = dist;
        Audio.instance.PlaySound(Audio.instance.crash);
        // Range with ints excludes 4, so values 0 to 3 each pick one extra crash sound.
        int random = UnityEngine.Random.Range(0, 4);

        switch (random)
        {
            case 0:
                Audio.instance.PlaySound(Audio.instance.crash2);
                break;
            case 1:
                Audio.instance.PlaySound(Audio.instance.crash3);
                break;
            case 2:
                Audio.instance.PlaySound(Audio.instance.crash4);
                break;
            default:
                Audio.instance.PlaySound(Audio.instance.crash5);
                break;
        }
        inputHandler.reset();
		pause();
        Invoke("loadPauseUI", 1);
        Audio.instance.Vibrate();
    }
    public void loadPauseUI()
    {
        // A crash within the first 28 units of road always ends the game. Later crashes offer a
        // continue only if UseContinue returns true.
        if(dist > 28 ){
            if(GameData.instance.UseContinue()){
                InGameUI.instance.LoadPause(true);
            }   else
            {
                InGameUI.instance.LoadGameoverMenu();
            }
        }else{
            InGameUI.instance.LoadGameoverMenu();
        }
    }

    public void blinkingRoad() {
        isBlinking = true;
        // If an earlier blink ran past the end, unBlinkRoad resets the index to 0 before it is
        // used.
        if (indexBlinking >= road_lights.Length){
            unBlinkRoad();
        }
        lineMaterialOverlay.SetTexture("_MainTex", road_lights[indexBlinking]);
        // Each frame is more transparent: alpha is 1, 0.8, 0.6 and so on, with 0.08 seconds per
        // frame, then the saved texture is restored.
        lineMaterialOverlay.SetColor("_Color", new Color(1, 1, 1, 1 - (indexBlinking * 0.2f)));
        indexBlinking++;

        if (indexBlinking >= road_lights.Length)
        {
            Invoke("unBlinkRoad", 0.08f);
        }
        else
        {
            Invoke("blinkingRoad", 0.08f);
        }
    }

    void unBlinkRoad() {
        isBlinking = false;
        indexBlinking = 0;
        lineMaterialOverlay.SetTexture("_MainTex", oldBlink);
    }

	void rewind()
    {
		// The slider pulls the player back from the crash point by up to 14 units; a value of 0.5
		// puts them 7 units back.
		dist = crashSite - (InGameUI.instance.getSliderVal() * maxRewind);
	}
    void makeDeathSnake(List<Vector3> snakeData, float angle)
    {
        historyDeath = new List<Vector3>();
         snakeDrawer.drawSpecialSnake(historyDeath, snakeData, angle);
    }

    public void startGame()
    {
        running = true;
        startDrawSnake = true;
        lastUpdate = Time.time;
    }
	public void exit()
    {
		snakeDrawer.clearSnake();
	}

	public void pause()
    {
        Common.stateMusicBG = Common.StateMusic.None;
        Audio.instance.PlayTheme(0.0f);
        running = false;

    }
	public void pauseWithMusic(){
		running = false;
	}
	public void unpause()
    {
        Common.stateMusicBG = Common.StateMusic.GameNotPrelude;
        Audio.instance.PlayTheme(0.0f);
        running = true;
    }
	public void again()
    {
		rewindMode = false;
		running = true;
        // Touch input stays off for 0.25 seconds after resuming.
        inputHandler.isEnableTouch = false;
        Invoke("delayForEnableTouchControl", 0.25f);
    }
    void delayForEnableTouchControl() {
        inputHandler.isEnableTouch = true;
    }

    public void continueGame() {
		rewindMode = true ; 
    }

	public void reset()
    {
        inputHandler.reset();// reset initial lateral position
        int index;
		// History is rebuilt at the start point so the snake does not stretch back to the crash
		// position.
		clearHistory(getPosition(origin, out index));
        
		dist = origin;
		running = true;
		difficulty = startDiff;
		contentPlaced = 0;
		contentPlacementPos = origin + 10;
		removeAllContent();
		level = 0;
		bonusLevel = false;
		passed = false;
		takeLevel = startDiff;
		useSegment = startSegment;
		// passed was cleared above, so this always runs: level goes from 0 to 1 and texture 0 is
		// applied.
		upgradeRoadColor();
		GameData.instance.ResetScore();
		GameData.instance.resetContinue();

	}
	string namePause = "Pause";
	string god = "God";
    bool isRoad = true;
    bool isSnake = true;
    bool isObstacle = true;

	int toggleMode = 1;
	int dir = 1;

	List<Vector3> normals; 

	/// <summary>
	/// Mean of the last five road normals, which softens sudden direction changes where spline
	/// spans meet.
	/// </summary>
	Vector3 averagedNormals() {
		var avgNormal = Vector3.zero;
		
		for (var i = 0; i < normals.Count; i++)
			avgNormal += normals[i];
		
		avgNormal /= normals.Count;
		
		return avgNormal;
	}

	bool startDrawSnake;
	float lastEmit;

    public bool isTestVersion = false;
    public Texture[] roadTexture;
    public Texture[] road_lights;
    bool isBlinking = false;

	Texture oldBlink;
	int indexBlinking;
    public GameObject snakeGO;
    public Camera cameraUI;

	[HideInInspector]
	public bool isTutorial {
		get{ 
            // Defaults to 1, so isTutorial reads true until something stores false.
            return PlayerPrefs.GetInt("isTutorial", 1) ==1;
		}
	    set{ 
            PlayerPrefs.SetInt("isTutorial", value ? 1 : 0);
		}
	}
	
	void Update()
    {
		Vector3 position;
		int index = 0;

		if(Input.GetKeyDown(KeyCode.D))
        {
			dir = -dir;
		}


		// During rewind the player sits exactly on the road line, and the history and visible road
		// are rebuilt every frame.
		if(rewindMode)
        {
			rewind();
			position = getPosition(dist, out index);
			player.position = position;
			clearHistoryBasedOnLine(dist);
			snakeDrawer.drawSnake(history);
			updateRoad(index);
		}
		else if(running)
        {
            Vector3 oldPos = player.position;
			float input;
			float lateral = inputHandler.handleInput(out input);
			// dir is +1 normally; the D key flips it to move backward, and dist is kept at 0 or
			// above so getPosition stays in range.
			dist += dir* speed* Time.smoothDeltaTime;
            if(dist < 0){
                dist = 0;
            }

			// Use player position if player is normal
			position = getPosition(dist, out index);

            normals.RemoveAt(0);
            normals.Add(normalVectorByDist(dist));

			player.position = position + averagedNormals() * (lateral + input);


			float deltaEmit = Time.time - lastEmit ;

			// Removing one and adding one keeps history at historyLength entries.
			history.RemoveAt(0);
			history.Add (player.position);
			
			// Road vertices are only refreshed here when a group is placed, so the drawn window
			// must reach past the next 14 units.
			if(contentPlacementPos - dist < 10)
            {
                if (isObstacle) {
                    
                    placeContent();
                    // Keeps at most the two newest groups alive.
                    removeOldContent(2, 1);
                    System.GC.Collect();
                }
				updateRoad(index);
			}

			if(GameData.instance.IncreareScore(Time.deltaTime * level * 2) && InGameUI.instance != null){
				InGameUI.instance.UpdateScore();
			}

        }
        else{
            // While stopped, nothing below runs, so the camera and road stay where they were.
            return; //don't draw snake if we don't have to
        }

        if (startDrawSnake) {
            snakeDrawer.drawSnake(history);
        }
		
		// The camera follows the road point, not the offset player, one unit above it.
		cam.transform.position = new Vector3(position.x, position.y + 1 , cam.transform.position.z);
		if (alphaRoad > 0 || isBlinking) {
            if(isRoad)
			    road.Draw3D();
		}
		if (!isBlinking) {
			lineMaterialOverlay.SetColor("_Color", new Color(1, 1, 1, alphaRoad));
			// The road fades by 0.01 per frame, about 100 frames from full to gone, until
			// upgradeRoadColor sets it back to 1.
			alphaRoad -= 0.01f;
		}

    }

    void updateRoad(int index) {
        road.points3.Clear();
        roadOverlay.points3.Clear();
        // The window starts drawingDistance/5 points behind the player, 12 for a distance of 60.
        // It is clamped so the window fits inside points. The overlay is drawn here, while road is
        // drawn in Update.
        int i = index - drawingDistance / 5; // to draw with some more range in front of player
        if (i < 0)
            i = 0;
        if ((i + drawingDistance) > points.Count) {
            i = points.Count - drawingDistance - 1;
        }
        roadOverlay.points3.AddRange(points.GetRange(i, drawingDistance));
        if(isRoad)
            roadOverlay.Draw3D();
        road.points3.AddRange(points.GetRange(i, drawingDistance));
    }
	public void PauseHidden()
    {
		running = !running;
	}
}
