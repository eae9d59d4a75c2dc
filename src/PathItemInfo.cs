/*
 * One point of a moving path in the path table (JSON).
 */
public class PathItemInfo
{
    public float px;
    public float py;
    public float pz;
}
