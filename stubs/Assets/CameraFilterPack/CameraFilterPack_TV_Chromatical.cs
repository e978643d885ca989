// Stand-in for the Camera Filter Pack's chromatic TV image effect: nothing is rendered here, so it does nothing.
using UnityEngine;

public class CameraFilterPack_TV_Chromatical : MonoBehaviour
{
}
