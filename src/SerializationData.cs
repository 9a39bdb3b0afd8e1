/*
 * XML layout of the save file: a root named SnakyLines holding a ScoresList of Score entries, one
 * per user id with a score and a bought-ads flag, plus the last user id.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("SnakyLines")]
public class SerializationData {

    public SerializationData()
    {
    }

    /// <summary>
    /// The public constructor leaves the list null, so new data must go through init, which also
    /// sets lastUserID to "-1".
    /// </summary>
    public void init()
    {
        dataScore = new List<ScoreData>();
        lastUserID = "-1";
    }

    [XmlArray("ScoresList"), XmlArrayItem("Score")]
    public List<ScoreData> dataScore;

    public string lastUserID;

    public class ScoreData
    {
        public string userID;
        public int score;
        public bool boughtAds;

        /// <summary>
        /// XmlSerializer needs the parameterless constructors to rebuild objects when reading.
        /// </summary>
        public ScoreData() { }

        public ScoreData(string userID, bool boughtAds)
        {
            this.userID = userID;
            this.score = 0;
            this.boughtAds = boughtAds;
        }

        public ScoreData(string userID, int score)
        {
            this.userID = userID;
            this.score = score;
            this.boughtAds = false;
        }
    }
}
