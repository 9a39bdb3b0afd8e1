// Stand-in for the MotionBlur image effect: a component to switch on and off; nothing is rendered.
using UnityEngine;

public class MotionBlur : MonoBehaviour { }
