/*
 * Tags a particle object with its draw position relative to its panel.
 */
using UnityEngine;

public class UIParticleSystemType : MonoBehaviour
{
    public UIParticleSystemShowType Type;
}
