/*
 * One placement in a level layout (JSON): table id, position, rotation (x, y, z, w) and scale.
 */
public class LevelItem
{
    public int id;
    public float px;
    public float py;
    public float pz;
    public float r_x;
    public float r_y;
    public float r_z;
    public float r_w;
    public float s_x;
    public float s_y;
    public float s_z;
}
