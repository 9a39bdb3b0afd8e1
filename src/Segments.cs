/*
 * Builds and holds road content in a static dictionary whose keys take the form
 * "difficulty.segment". initContent calls init, reads named tables from obstacleDict and
 * scorePointDict, and cuts each one into contentLength pieces through cutTables. It spreads those
 * pieces over difficulties 1 to 30, then adds the difficulty-0 stretch and the bonus rows.
 * randomContent reads entries back by key. All the dictionaries are static, so every instance
 * shares them, and initContent must run before any lookup. initContentTest and
 * createEditModeSegment build fixed layouts by hand instead.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Segments : MonoBehaviour {
    /// <summary>
    /// Shared by all instances because it is static.
    /// </summary>
    public static List<Segment> segments = new List<Segment>();

    /// <summary>
    /// Raw tables keyed by name. cutTables reads both dictionaries by the same name, so a table
    /// needs an entry in each, or the lookup throws.
    /// </summary>
    public static Dictionary<string, Obstacle[]> obstacleDict = new Dictionary<string, Obstacle[]>();
    public static Dictionary<string, ScorePoint[]> scorePointDict = new Dictionary<string, ScorePoint[]>();
    /// <summary>
    /// Filled by initContent or initContentTest and read by the random lookups; keys are difficulty
    /// and segment joined by a dot.
    /// </summary>
    public static Dictionary<string, Content> content = new Dictionary<string, Content>();

    /// <summary>
    /// initContent's main loop stops below this value, so ordinary content covers difficulties 1 to
    /// 30, and this level gets the bonus rows.
    /// </summary>
    public static readonly int bonusLevel = 31;

    /// <summary>
    /// initContent uses difficulty itself as the index, so difficulty d gets contentCount[d]
    /// segments, with keys "d.0" up to "d.(count-1)".
    /// </summary>
    public static int[] contentCount = new int[] {
        1,  //difficulty = 1
        6,  //difficulty = 2
        10, //difficulty = 3
        9,  //difficulty = 4
        10,  //difficulty = 5
        8,  //difficulty = 6
        9,  //difficulty = 7
        5,  //difficulty = 8
        14,  //difficulty = 9
        12,  //difficulty = 10
        11,  //difficulty = 11
        9,  //difficulty = 12
        7,  //difficulty = 13
        8,  //difficulty = 14
        25,  //difficulty = 15
        11,  //difficulty = 16
        10,  //difficulty = 17
        8,  //difficulty = 18
        9,  //difficulty = 19
        8,  //difficulty = 20
        9,  //difficulty = 21
        7,  //difficulty = 22
        5,  //difficulty = 23
        4,  //difficulty = 24
        3,  //difficulty = 25
        1,  //difficulty = 26
        1,  //difficulty = 27
        18,  //difficulty = 28
        5,  //difficulty = 29
        10,  //difficulty = 30
        1,  //difficulty = 31
        1,  //difficulty = 32
        10,  //difficulty = 33
        1,  //difficulty = 34
        1  //difficulty = 35
    };

    public static int[] contentLevelSize = new int[] {
        1,  //difficulty = 1
        5,  //difficulty = 2
        5,  //difficulty = 3
        2,  //difficulty = 4
        2,  //difficulty = 5
        4,  //difficulty = 6
        9,  //difficulty = 7
        1,  //difficulty = 8
        3,  //difficulty = 9
        4,  //difficulty = 10
        4,  //difficulty = 11
        3,  //difficulty = 12
        5,  //difficulty = 13
        5,  //difficulty = 14
        5,  //difficulty = 15
        5,  //difficulty = 16
        4,  //difficulty = 17
        8,  //difficulty = 18
        8,  //difficulty = 19
        6,  //difficulty = 20
        8,  //difficulty = 21
        7,  //difficulty = 22
        5,  //difficulty = 23
        4,  //difficulty = 24
        3,  //difficulty = 25
        1,  //difficulty = 26
        1,  //difficulty = 27
        9,  //difficulty = 28
        1,  //difficulty = 29
        10,  //difficulty = 30
        10,  //difficulty = 31
        10,  //difficulty = 32
        10,  //difficulty = 33 
        10,  //difficulty = 34
        10  //difficulty = 35
    };

    int currentDifficulty = -1;
    public List<int> usedLevels = new List<int>();

    /// <summary>
    /// Always returns the first segment of difficulty 1, which exists only after initContent or
    /// initContentTest has run.
    /// </summary>
    public static Content randomContentTest() {
        return content["1.0"];
    }
    /// <summary>
    /// Builds the key from both numbers, so difficulty 5 and segment 2 give "5.2". The Dictionary
    /// indexer throws KeyNotFoundException if that key was never filled.
    /// </summary>
    public static Content randomContent(int difficulty, int segment) {
        return content[difficulty + "." + segment];
    }

    /// <summary>
    /// Wraps the caller's points in a Segment together with a fixed set of score points and
    /// obstacles. The array is passed on as the same reference, not copied.
    /// </summary>
    public static Segment createEditModeSegment(Vector3[] points) {
        Vector3[] zPoints = points;

        ScorePoint[] scorePoints = new ScorePoint[] {
			new ScorePoint (2.5f, -1.7f),
			new ScorePoint (3.5f, -0.7f),
			new ScorePoint (4.5f, -1.7f),
			new ScorePoint (4.5f, -0.5f),
			new ScorePoint (7, -1.5f),
			new ScorePoint (9, 1.7f),
			new ScorePoint (10, 0.7f),
			new ScorePoint (11f, 1.7f),
			new ScorePoint (11f, 0.5f)
		};

        Obstacle[] obstacles = new Obstacle[] {
			new Obstacle (3, -1.2f, 2f, 0.4f, 0f, false, 2, false, ObstacleType.Bar),
			new Obstacle (5, -1.2f, 1.5f, 0.4f, 0f, false, -2, false, ObstacleType.Bar),
			new Obstacle (9.5f, 1.2f, 1.5f, 0.2f, 0, false, 2, false, ObstacleType.Bar),
			new Obstacle (11.5f, 1.2f, 1.5f, 0.2f, 0, false, -2, false, ObstacleType.Bar),
            new Obstacle (4f, 0.4f, 1.2f, 1.2f, 0f, false, 2, true, ObstacleType.Disc),
			new Obstacle (7f, 0.0f, 1.2f, 1.2f, 0f, false, 2, true, ObstacleType.Disc),
			new Obstacle (10.5f, -0.4f, 1.2f, 1.2f, 0f, false, -2, true, ObstacleType.Disc)
		};

        return new Segment(zPoints, obstacles, scorePoints);
    }

    /// <summary>
    /// Fills content for every key RoadManager.placeContent can ask for, from the tables init builds:
    /// each table is cut into pieces, easy tables serve the difficulties below 10 and medium ones the
    /// rest. Difficulty 0 is an empty stretch with a heart on the centre line, and a bonus row holds the
    /// level marker across the road and a row of notes.
    /// </summary>
    public static void initContent() {
        // Runs first because the lookups below read tables by name from obstacleDict and
        // scorePointDict.
        init();

        List<Content> easy = cutTables(new string[] { "straightEasy", "ziczacEasy", "rightEasy", "downEasy", "upEasy" });
        List<Content> medium = cutTables(new string[] { "straightMedium1", "ziczacMedium", "straightMedium2" });

        // Requires an "empty" obstacle table. The heart at 7 sits halfway along a contentLength of
        // 14.
        content["0.0"] = new Content(0, contentLength, new ScorePoint[] {
            new ScorePoint(7f, 0f, ScoreColorPointType.Heart)
        }, obstacleDict["empty"]);

        for (int difficulty = 1; difficulty < bonusLevel; difficulty++) {
            // The pieces are reused cyclically. For example, difficulty 3 and segment 2 take
            // easy[5 % easy.Count], so neighbouring keys get different pieces, and keys can share
            // the same arrays.
            List<Content> pieces = difficulty < 10 ? easy : medium;
            for (int segment = 0; segment < contentCount[difficulty]; segment++) {
                Content piece = pieces[(difficulty + segment) % pieces.Count];
                // Wraps the piece's arrays in a new Content that carries the real difficulty,
                // because cutTables stamps every piece with 0.
                content[difficulty + "." + segment] = new Content(difficulty, contentLength, piece.scorePoints, piece.obstacles);
            }
        }

        // placeContent draws a bonus row from the count of bonusLevel or of the level below it.
        int bonusRows = System.Math.Max(contentCount[bonusLevel - 1], contentCount[bonusLevel]);
        // With contentCount[30] = 1 and contentCount[31] = 1, bonusRows is 1, so only "31.0" is
        // created.
        for (int segment = 0; segment < bonusRows; segment++) {
            content[bonusLevel + "." + segment] = new Content(bonusLevel, contentLength, new ScorePoint[] {
                new ScorePoint(4f, 0f),
                new ScorePoint(5f, 0f),
                new ScorePoint(6f, 0f, ScoreColorPointType.Special),
                new ScorePoint(7f, 0f),
                new ScorePoint(8f, 0f)
            }, new Obstacle[] {
                new Obstacle(1f, 0f, 1f, 1f, 0f, false, 0f, false, ObstacleType.Text)
            });
        }
    }

    /// <summary>
    /// RoadManager places a content every contentLength units, so each table is cut into pieces that
    /// long, with positions counted from the piece's start.
    /// </summary>
    const int contentLength = 14;

    /// <summary>
    /// Measures the table's last position, then walks windows of contentLength from 0 while start
    /// &lt;= end. An end of 30 gives starts 0, 14 and 28, so three pieces.
    /// </summary>
    static List<Content> cutTables(string[] names) {
        List<Content> pieces = new List<Content>();
        foreach (string name in names) {
            // Starts at 0, so an empty table still yields one empty piece. Items with negative
            // positions fall in no window and are dropped.
            float end = 0;
            foreach (Obstacle o in obstacleDict[name]) end = System.Math.Max(end, o.pos);
            foreach (ScorePoint p in scorePointDict[name]) end = System.Math.Max(end, p.pos);
            for (float start = 0; start <= end; start += contentLength) {
                List<Obstacle> obstacles = new List<Obstacle>();
                foreach (Obstacle o in obstacleDict[name]) {
                    // The window is half-open, so an item at exactly 14 goes to the second piece
                    // at position 0, not to the first.
                    if (o.pos >= start && o.pos < start + contentLength) {
                        // Copies before shifting, so the shared tables keep their original
                        // positions for later calls.
                        Obstacle piece = o.copy();
                        // An item at 28.5 lands in the third piece at position 0.5.
                        piece.pos -= start;
                        obstacles.Add(piece);
                    }
                }
                List<ScorePoint> scorePoints = new List<ScorePoint>();
                foreach (ScorePoint p in scorePointDict[name]) {
                    if (p.pos >= start && p.pos < start + contentLength) {
                        ScorePoint piece = p.copy();
                        piece.pos -= start;
                        scorePoints.Add(piece);
                    }
                }
                // Difficulty is 0 here; initContent sets the real value when it rewraps the piece.
                pieces.Add(new Content(0, contentLength, scorePoints.ToArray(), obstacles.ToArray()));
            }
        }
        return pieces;
    }

	/// <summary>
	/// Fills keys "1.0" to "4.0" with the same layout, each with freshly built arrays and a length
	/// of 10. It overwrites those keys if initContent has already run, and it does not call init.
	/// </summary>
	public static void initContentTest(){
        //Difficulty 1
       ScorePoint[] scorePoints = new ScorePoint[] {
            new ScorePoint(0.0f,0f),
            new ScorePoint(1f,0f),
            new ScorePoint(2f,0f),
            new ScorePoint(7f,0f),
            new ScorePoint(8f,0f),
            new ScorePoint(9f,0f),
        };

        Obstacle[] obstacles = new Obstacle[] {
			new Obstacle (4f, -0.75f, 1f, 1f, 0f, true, -1f, true, ObstacleType.SimpleSquare),
            new Obstacle (12f, 0.75f, 1f, 1f, 0f, true, -1.5f, false, ObstacleType.ElectricDisc)
        };

        // Items at 12 lie beyond this piece's length of 10.
        content["1.0"] = new Content(0, 10, scorePoints, obstacles);

        scorePoints = new ScorePoint[] {
            new ScorePoint(0.0f,0f),
            new ScorePoint(1f,0f),
            new ScorePoint(2f,0f),
            new ScorePoint(7f,0f),
            new ScorePoint(8f,0f),
            new ScorePoint(9f,0f),
        };

        obstacles = new Obstacle[] {
			new Obstacle (4f, -0.75f, 1f, 1f, 0f, true, -1f, true, ObstacleType.SimpleSquare),
            new Obstacle (12f, 0.75f, 1f, 1f, 0f, true, -1.5f, false, ObstacleType.ElectricDisc)
        };

        content["2.0"] = new Content(0, 10, scorePoints, obstacles);

        scorePoints = new ScorePoint[] {
            new ScorePoint(0.0f,0f),
            new ScorePoint(1f,0f),
            new ScorePoint(2f,0f),
            new ScorePoint(7f,0f),
            new ScorePoint(8f,0f),
            new ScorePoint(9f,0f),
        };

        obstacles = new Obstacle[] {
			new Obstacle (4f, -0.75f, 1f, 1f, 0f, true, -1f, true, ObstacleType.SimpleSquare),
            new Obstacle (12f, 0.75f, 1f, 1f, 0f, true, -1.5f, false, ObstacleType.ElectricDisc)
        };
        
        content["3.0"] = new Content(0, 10, scorePoints, obstacles);

        scorePoints = new ScorePoint[] {
            new ScorePoint(0.0f,0f),
            new ScorePoint(1f,0f),
            new ScorePoint(2f,0f),
            new ScorePoint(7f,0f),
            new ScorePoint(8f,0f),
            new ScorePoint(9f,0f),
        };

        obstacles = new Obstacle[] {
			new Obstacle (4f, -0.75f, 1f, 1f, 0f, true, -1f, true, ObstacleType.SimpleSquare),
            new Obstacle (12f, 0.75f, 1f, 1f, 0f, true, -1.5f, false, ObstacleType.ElectricDisc)
        };
        
        content["4.0"] = new Content(0, 10, scorePoints, obstacles);
    }
}
