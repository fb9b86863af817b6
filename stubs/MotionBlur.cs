// Stand-in for the renderer's motion-blur image effect (a camera image effect in the original
// project). Only its enabled flag is used: ElementManager and GameLogic switch it. Nothing is drawn.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
