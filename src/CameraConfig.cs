/*
 * Keeps the camera sizes CameraManager works out for each screen resolution, keyed by "WxH". A
 * resolution worked out again replaces its earlier entry.
 */
using System.Collections.Generic;

public class CameraConfig : ISingleton<CameraConfig>
{
    Dictionary<string, Cameras> _table;

    public CameraConfig()
    {
        _table = new Dictionary<string, Cameras>();
    }

    public void AddCamreas(string strResolution, Cameras camera)
    {
        _table[strResolution] = camera;
    }
}
