// Stand-in for NGUI's UIFont: a bitmap font asset that UILabel.bitmapFont points at. No glyphs here.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
