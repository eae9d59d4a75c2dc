/// <summary>
/// Empty singleton type; all its behaviour comes from the MonoSingleton base.
/// </summary>
class WitchManager : GALNELOR.MonoSingleton<WitchManager>
{
}
