/*
 * Measures the loudness of the playing theme each frame from its spectrum. It averages the 20 to
 * 2000 Hz bins and scales the result by 1000, then publishes it as volume and value. It also sets
 * a gray scoreColor clamped to at least 0.75 and keeps a 60-entry sliding history.
 * Common.stateMusicBG decides which of the two tagged AudioSources is sampled. Other scripts reach
 * it through the lazily found instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BandVolume : MonoBehaviour
{
    private static BandVolume _instance;

    public static BandVolume instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<BandVolume>();
            }
            return _instance;
        }
    }
    public Transform ball;
    public List<float> averaged;
    
    private float volume;
    public Color scoreColor;
    float[] freqData;
    int nSamples = 1024;
    float fMax;
    public float value;
    public AudioSource music;
    public AudioSource musicWithoutPrelude;
    
    private int averageCount = 60;

	public float getVolume()
    {
        return volume;
    }
    
    float BandVol(float fLow, float fHigh)
    {
        fLow = Mathf.Clamp(fLow, 20, fMax); // limit low...
        // Clamping fHigh to at least fLow keeps n2 >= n1, so the divisor at the end is at least 1.
        fHigh = Mathf.Clamp(fHigh, fLow, fMax); // and high frequencies
        if (Common.stateMusicBG == Common.StateMusic.GameNotPrelude)
        {
            musicWithoutPrelude.GetSpectrumData(freqData, 0, FFTWindow.BlackmanHarris);
        }
        else
        {
            music.GetSpectrumData(freqData, 0, FFTWindow.BlackmanHarris);
        }
        // Example with a 48000 Hz output, where fMax is 24000: fLow 20 gives bin 0 and fHigh 2000
        // gives bin 85, so 86 bins are averaged.
        int n1 = Mathf.FloorToInt(fLow * nSamples / fMax);
        int n2 = Mathf.FloorToInt(fHigh * nSamples / fMax);
        float sum = 0;
        // average the volumes of frequencies fLow to fHigh
        for (int i = n1; i <= n2; i++)
        {
            sum += freqData[i];
        }
        return sum / (n2 - n1 + 1);
    }
    
    void Start()
    {
         music = GameObject.FindWithTag("ThemeGame").GetComponent<AudioSource>();
         musicWithoutPrelude = GameObject.FindWithTag("ThemeGamePrelude").GetComponent<AudioSource>();
        freqData = new float[nSamples]; // there are this many frequency bins
        // outputSampleRate is an int, so this is integer division, done before the conversion to
        // float.
        fMax = AudioSettings.outputSampleRate / 2; // and this is the maximum frequency
        // Pre-filling 60 zeros keeps the window at a fixed length, since Update adds one entry and
        // removes the oldest each frame.
        for (int i = 0; i < averageCount; i++)
        {
            averaged.Add(0f);
        }
    }

    float getAverage()
    {
        float average = 0f;
        for (int i = 0; i < averaged.Count; i++)
        {
            average += averaged[i];
        }
        return average / averaged.Count;
    }

    void Update()
    {
        float average = BandVol(20f, 2000f) ;
        float adjustVolume = average * 1000;
        volume = adjustVolume;
        averaged.Add(average * 1000);
        averaged.RemoveAt(0);

        // Example: volume 1.5 gives 0.5 per channel, which adjustColor raises to 0.75.
        scoreColor = adjustColor(new Color(adjustVolume / 3f, adjustVolume / 3f, adjustVolume / 3f));
        value = adjustVolume;
       
    }
    
    private Color adjustColor(Color color)
    {
        return new Color(Mathf.Clamp(color.r, 0.75f, 1), Mathf.Clamp(color.g, 0.75f, 1), Mathf.Clamp(color.b, 0.75f, 1));
    }
}
