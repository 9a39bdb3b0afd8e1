/*
 * Keeps per-user high scores and bought-ads flags in an XML file under the persistent data path.
 * It loads the whole file in the constructor and rewrites it after every save. While connected,
 * records are keyed by the Google Play player id; otherwise they are keyed by lastUserID. load and
 * loadPurchased store the connected id as lastUserID, and once a following save writes it, a later
 * offline session finds the same record.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class GameSerialization {

    SerializationData data;
    string path;

    public GameSerialization()
    {
        if (SceneManager.debugMode)
        {
            Debug.Log("Path " + Application.persistentDataPath);
        }
        path = Path.Combine(Application.persistentDataPath, "score_snakylines.xml");
        // The file is read at construction, so data is ready before any other call.
        readXML();
    }
    
    public void savePurchased(bool isPurchased)
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            bool isExisted = false;
            // The loop does not stop at the first match, so every record with this id is updated.
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(GooglePlayManager.instance.player.playerId))
                {
                    isExisted = true;
                    scoreData.boughtAds = isPurchased;
                }
            }
            if (!isExisted)
            {
                if (SceneManager.debugMode)
                    Debug.Log("GooglePlayManager.instance.player.playerId " + GooglePlayManager.instance.player.playerId);
                // A new record gets score 0 through the bool constructor.
                data.dataScore.Add(new SerializationData.ScoreData(GooglePlayManager.instance.player.playerId, isPurchased));
            }
        }
        else
        {
            bool isExisted = false;
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(data.lastUserID))
                {
                    isExisted = true;
                    scoreData.boughtAds = isPurchased;
                }
            }
            if (!isExisted)
            {
                // An offline purchase with no matching record is stored under lastUserID, where
                // offline loads look for it.
                data.dataScore.Add(new SerializationData.ScoreData(data.lastUserID, isPurchased));
            }
        }
        writeXML();
    }

    public void save(int highScore)
    {
        if (SceneManager.debugMode)
        {
            Debug.Log("Path " + path);
        }

        // While connected, each matching record also sends the score to the cloud; a newly added
        // record does not.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            bool isExisted = false;
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if(scoreData.userID.Equals(GooglePlayManager.instance.player.playerId))
                {
                    scoreData.score = highScore;
                    RENVATEC_API.instance.SaveScoreOnCloud(highScore);
                    isExisted = true;
                }
            }
            if(!isExisted)
            {
                if (SceneManager.debugMode)
                    Debug.Log("GooglePlayManager.instance.player.playerId " + GooglePlayManager.instance.player.playerId);
                data.dataScore.Add(new SerializationData.ScoreData(GooglePlayManager.instance.player.playerId,highScore));
            }
        }
        else
        {
            bool isExisted = false;
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(data.lastUserID))
                {
                    scoreData.score = highScore;
                    isExisted = true;
                }
            }
            if (!isExisted)
            {
                // With a freshly created file, lastUserID is the "-1" set by init, so offline
                // records go under that id until a connected load changes it.
                data.dataScore.Add(new SerializationData.ScoreData(data.lastUserID, highScore));
            }
        }

        writeXML();
    }

    public bool loadPurchased()
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            // This assignment is held only in memory until the next writeXML.
            data.lastUserID = GooglePlayManager.instance.player.playerId;
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(GooglePlayManager.instance.player.playerId))
                {
                    return scoreData.boughtAds;
                }
            }
        }
        else
        {
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(data.lastUserID))
                {
                    return scoreData.boughtAds;
                }
            }
        }
        // No matching record means no purchase.
        return false;
    }

    public int load()
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            data.lastUserID = GooglePlayManager.instance.player.playerId;
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(GooglePlayManager.instance.player.playerId))
                {
                    return scoreData.score;
                }
            }
        }
        else
        {
            foreach (SerializationData.ScoreData scoreData in data.dataScore)
            {
                if (scoreData.userID.Equals(data.lastUserID))
                {
                    return scoreData.score;
                }
            }
        }
        // No matching record gives a high score of 0.
        return 0;
    }

    public void readXML()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SerializationData));
        // A missing file is first created with an empty list and written, so the read below finds
        // it.
        if (!File.Exists(path))
        {
            data = new SerializationData();
            data.init();
            writeXML();
        }
        // Even right after the file is created, data is replaced by what is read back from disk.
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            data = serializer.Deserialize(stream) as SerializationData;
            stream.Close();
        }
    }

    public void writeXML()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SerializationData));
        // XmlTextWriter with a path creates or overwrites the file, so each write replaces the
        // whole document.
        using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
        {
            writer.Formatting = Formatting.Indented;
            serializer.Serialize(writer, data);
        }
    }

}
