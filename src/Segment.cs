/*
 * Groups level data. A Segment bundles spline points with the obstacles and score points on it,
 * and Content pairs those arrays with a difficulty and a length.
 */
using UnityEngine;

public class Segment
{
    public Obstacle[] obstacles;
    public ScorePoint[] scorePoints;
    public Vector3[] splinePoints;

    /// <summary>
    /// Leaves all three arrays null until they are assigned.
    /// </summary>
    public Segment()
    {
    }

    public Segment(Vector3[] splinePoints, Obstacle[] obstacles, ScorePoint[] scorePoints)
    {
        this.splinePoints = splinePoints;
        this.obstacles = obstacles;
        this.scorePoints = scorePoints;
    }
}

public class Content
{
    public int difficulty;
    public int length;
    public ScorePoint[] scorePoints;
    public Obstacle[] obstacles;

    public Content(int difficulty, int length, ScorePoint[] sp, Obstacle[] o)
    {
        this.difficulty = difficulty;
        this.length = length;
        this.scorePoints = sp;
        this.obstacles = o;
    }
}
