// Stand-in for NGUI's UIRoot: marks the top object of the UI ("UI Root"); the screen scaling it does is not needed here.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
