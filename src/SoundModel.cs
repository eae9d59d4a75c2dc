/*
 * One row of the sound table: an id and the name of the clip under Resources/Sound/.
 */
public class SoundModel
{
    public int Id;
    public string PrefabName = string.Empty;
}
