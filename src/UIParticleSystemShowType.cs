/*
 * Where a particle effect in a UI panel is drawn: Before draws it over the panel; None, the
 * default, draws it at the panel's own order.
 */
public enum UIParticleSystemShowType
{
    None = 0,
    Before,
}
