/*
 * One dropped goods item (JSON): goods table id, position, rotation (x, y, z, w) and scale.
 */
public class DropOutItem
{
    public int id;
    public float px;
    public float py;
    public float pz;
    public float rx;
    public float ry;
    public float rz;
    public float rw;
    public float sx;
    public float sy;
    public float sz;
}
