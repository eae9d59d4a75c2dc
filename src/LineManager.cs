/*
 * Wraps the LineRenderer on a scene object named "LineTool", found once when the singleton is
 * built and again on demand while still missing. Callers size the line with
 * SetLineRendererAndActivety, place its two ends with SetLinePointPosition and hide it with
 * CloseLineObject.
 */
using UnityEngine;

public class LineManager : ISingleton<LineManager>
{
    public LineRenderer LineRdObject;

    public LineManager()
    {
        LineRdObject = null;
        LineRdObject = FindLineTool();
    }

    private static LineRenderer FindLineTool()
    {
        GameObject go = GameObject.Find("LineTool");
        return go == null ? null : go.GetComponent<LineRenderer>();
    }

    public void SetLineRendererAndActivety(int lenth, float width)
    {
        if (LineRdObject == null)
        {
            LineRdObject = FindLineTool();
        }

        if(LineRdObject == null)
        {
            return;
        }

        // SetLinePointPosition writes indexes 0 and 1, so this must have set at least two vertices
        // first.
        LineRdObject.SetVertexCount(lenth);
        LineRdObject.SetWidth(width, width);
    }

    public void SetLinePointPosition(Vector3 start, Vector3 end)
    {
        if (LineRdObject == null)
        {
            LineRdObject = FindLineTool();
        }

        if (LineRdObject == null)
        {
            return;
        }

        LineRdObject.enabled = true;
        // Both ends are flattened to z 0, whatever depth the inputs carry.
        LineRdObject.SetPosition(0, new Vector3(start.x, start.y, 0f));
        LineRdObject.SetPosition(1, new Vector3(end.x, end.y, 0f));
    }

    public void CloseLineObject()
    {
        // Zero vertices plus a disabled renderer hide the line until SetLinePointPosition enables
        // it again.
        LineRdObject.SetVertexCount(0);
        LineRdObject.enabled = false;
    }
}
