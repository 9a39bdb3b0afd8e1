// Stand-in for the Reporter log viewer: it counts the GUI passes it is asked to draw.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int drawn;
    public void OnGUIDraw() { drawn++; }
}
